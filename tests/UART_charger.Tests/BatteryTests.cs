/*
 * Each test builds Battery objects by hand, through Slot or a bare constructor, so no port or
 * window is involved; the methods reached by name go through Ui.Call.
 */
using Xunit;

namespace UART_charger.Tests
{
    /// <summary>
    /// Battery's rules for the charge and discharge capacities and its program and status
    /// histories, fed as parseCOMInput feeds them.
    /// </summary>
    public class BatteryTests
    {
        /// <summary>
        /// Capacity 120, last charge 1980 and last discharge 1500 all differ, so each result shows
        /// its source: 120 is the live value, 1980 or 1500 the stored one, and 0 means none. The
        /// program is queued once. The statuses are set and queued in order, so the last one given
        /// is the current Status.
        /// </summary>
        private static Battery Slot(string program, params string[] statuses)
        {
            var battery = new Battery { Program = program, Capacity = 120, LastChargeCapacity = 1980, LastDischargeCapacity = 1500 };
            battery.lastTwoPrograms.Enqueue(program);
            foreach (string status in statuses)
            {
                battery.Status = status;
                battery.lastThreeStatus.Enqueue(status);
            }
            return battery;
        }

        private static int ChargeCap(Battery battery)
        {
            return (int)Ui.Call(battery, "getChargeCapIfTrue");
        }

        private static int DischargeCap(Battery battery)
        {
            return (int)Ui.Call(battery, "getDischargeCapIfTrue");
        }

        [Fact]
        public void ChargeCapacityIsTheLastOneWhenFullAndTheLiveOneWhileCharging()
        {
            // Program C with statuses C then F means the slot has just become full, so the stored
            // 1980 is reported. While the last status is C or P, or under program R at top-off,
            // the live 120 is reported.
            Assert.Equal(1980, ChargeCap(Slot("C", "C", "F")));
            Assert.Equal(120, ChargeCap(Slot("C", "C")));
            Assert.Equal(120, ChargeCap(Slot("C", "C", "P")));
            Assert.Equal(120, ChargeCap(Slot("R", "T")));
            // Under program D the charge capacity is 0, both in a pause and while discharging.
            Assert.Equal(0, ChargeCap(Slot("D", "D", "P")));
            Assert.Equal(0, ChargeCap(Slot("D", "D")));
        }

        [Fact]
        public void DischargeCapacityIsTheLiveOneWhileDischargingAndTheLastOneInAnEmptyPause()
        {
            Assert.Equal(120, DischargeCap(Slot("D", "D")));
            Assert.Equal(120, DischargeCap(Slot("R", "D", "P")));
            // The same R, D, P history, but with the live capacity at 0, reports the stored 1500
            // instead.
            Battery emptyPause = Slot("R", "D", "P");
            emptyPause.Capacity = 0;
            Assert.Equal(1500, DischargeCap(emptyPause));
            Assert.Equal(120, DischargeCap(Slot("D", "-", "P")));
            Assert.Equal(120, DischargeCap(Slot("D", "E")));
            // A discharge program whose statuses end in charging and full gives 0, and so does a
            // charge program.
            Assert.Equal(0, DischargeCap(Slot("D", "C", "F")));
            Assert.Equal(0, DischargeCap(Slot("C", "C")));
        }

        [Fact]
        public void CurrentChargeAndDischargeFollowTheProgram()
        {
            Assert.Equal(120, Slot("C", "C").getCurrentCharge());
            Assert.Equal(0, Slot("D", "D").getCurrentCharge());
            // Programs D, R and T all count as discharging when the status is D.
            foreach (string program in new[] { "D", "R", "T" })
            {
                Assert.Equal(120, Slot(program, "D").getCurrentDischarge());
            }
            Assert.Equal(0, Slot("C", "C").getCurrentDischarge());
            Assert.Equal(0, Slot("-", "-").getCurrentDischarge());
        }

        [Fact]
        public void CodesGetTheirProperNames()
        {
            // Pairs of code and expected name; the codes "-" and "X" come back unchanged.
            string[] programs = { "R", "Refresh", "C", "Charge", "D", "Discharge", "T", "Test", "-", "-", "X", "X" };
            for (int i = 0; i < programs.Length; i += 2)
            {
                Assert.Equal(programs[i + 1], Ui.Call(new Battery { Program = programs[i] }, "getProgramProperName"));
            }
            string[] statuses = { "C", "Charge", "D", "Discharge", "P", "Pause", "T", "Top-Off", "F", "Full", "E", "Error", "-", "-" };
            for (int i = 0; i < statuses.Length; i += 2)
            {
                Assert.Equal(statuses[i + 1], Ui.Call(new Battery { Status = statuses[i] }, "getStatusProperName"));
            }
            // A bare Battery, with no program or status set, is named "invalid" for both.
            Assert.Equal("invalid", Ui.Call(new Battery(), "getProgramProperName"));
            Assert.Equal("invalid", Ui.Call(new Battery(), "getStatusProperName"));
        }

        [Fact]
        public void HistoriesSkipRepeatsOnceFullOfCodes()
        {
            // Worked through: the first C fills one place, a second C fills both, and the third C
            // is dropped, so hasChanged is false. D then pushes out the older C, and hasChanged
            // turns true.
            var programs = new Battery().lastTwoPrograms;
            programs.Enqueue("C");
            Assert.True(programs.hasChanged());
            programs.Enqueue("C");
            programs.Enqueue("C");
            Assert.Equal(new[] { "C", "C" }, new[] { programs.getSecondToLast(), programs.getLast() });
            Assert.False(programs.hasChanged());
            programs.Enqueue("D");
            Assert.Equal(new[] { "C", "D" }, new[] { programs.getSecondToLast(), programs.getLast() });
            Assert.True(programs.hasChanged());

            var statuses = new Battery().lastThreeStatus;
            // With statuses P, C, C, C, the last C is dropped once three codes are held, so the
            // history reads P, C, C rather than C, C, C.
            foreach (string status in new[] { "P", "C", "C", "C" })
            {
                statuses.Enqueue(status);
            }
            Assert.Equal(new[] { "P", "C", "C" }, new[] { statuses.getThirdToLast(), statuses.getSecondToLast(), statuses.getLast() });
            Assert.False(statuses.hasChanged());
            statuses.Enqueue("F");
            Assert.Equal(new[] { "C", "C", "F" }, new[] { statuses.getThirdToLast(), statuses.getSecondToLast(), statuses.getLast() });
            Assert.True(statuses.hasChanged());
        }
    }
}
