/*
 * Holds one battery's latest charger readings as one-letter program and status codes plus integer
 * measurements, and derives display names and capacity figures from them. Callers set values
 * through the properties and push each program and status code into the two history queues. The
 * capacity helpers then read the newest queue entries to decide whether the live capacity counts
 * as charge or discharge capacity, falling back to stored last-cycle values or zero. The
 * constructor pre-fills the queues with empty strings so their fixed-position getters always have
 * entries to read.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;

namespace UART_charger
{
    public class Battery
    {
		public string name;
		public string program;
		public string status;
		
	    public int voltage;
        public int current;
        
        public int capacity;
        public int energy;
        
        public int lastChargeCapacity;
        public int lastDischargeCapacity;
        public int lastEnergyContent;
        public int statusRunTime;

        public DateTime programStart;
        public DateTime statusStart;


        /// <summary>
        /// The two most recent program codes, oldest at index 0 and newest at index 1.
        /// </summary>
        public FixedSizedQueue2<string> lastTwoPrograms = new FixedSizedQueue2<string>();
		/// <summary>
		/// The three most recent status codes, oldest at index 0 and newest at index 2.
		/// </summary>
		public FixedSizedQueue3<string> lastThreeStatus = new FixedSizedQueue3<string>();

        /// <summary>
        /// Seeding with empty strings fills both queues to their limits, so getLast and the other
        /// positional getters find an element from the first call; on an empty queue ElementAt
        /// would throw.
        /// </summary>
        public Battery()
        {
            lastTwoPrograms.Enqueue("");
            lastTwoPrograms.Enqueue("");

            lastThreeStatus.Enqueue("");
            lastThreeStatus.Enqueue("");
            lastThreeStatus.Enqueue("");
        }

        public string Name { get => name; set => name = value; }

        public string Program { get => program; set => program = value; }
        public string Status { get => status; set => status = value; }

        public int Voltage { get => voltage; set => voltage = value; }
        public int Current { get => current; set => current = value; }

        public int Capacity { get => capacity; set => capacity = value; }
        public int Energy { get => energy; set => energy = value; }

        public int LastChargeCapacity { get => lastChargeCapacity; set => lastChargeCapacity = value; }
        public int LastDischargeCapacity { get => lastDischargeCapacity; set => lastDischargeCapacity = value; }
        public int LastEnergyContent { get => lastEnergyContent; set => lastEnergyContent = value; }
        public int StatusRunTime { get => statusRunTime; set => statusRunTime = value; }
        public DateTime ProgramStart { get => programStart; set => programStart = value; }
        public DateTime StatusStart { get => statusStart; set => statusStart = value; }

        /// <summary>
        /// Elapsed time is measured against the local clock, so ProgramStart has to be set from
        /// local time as well.
        /// </summary>
        public TimeSpan getProgramTime()
        {
            return DateTime.Now - programStart;
        }

        /// <summary>
        /// Returns fractional minutes; a status that started 90 seconds ago gives 1.5.
        /// </summary>
        public double RealStatusRunTime()
        {
            return (DateTime.Now - statusStart).TotalMinutes;
        }


        /// <summary>
        /// Unknown codes are returned unchanged, and a null code becomes "invalid".
        /// </summary>
        internal string getProgramProperName()
        {
            switch(program)
            {
                case "R":
                    return "Refresh";
                case "C":
                    return "Charge";
                case "D":
                    return "Discharge";
                case "T":
                    return "Test";
                case "-":
                    return "-";
                default:
                    return program ?? "invalid";
            }
        }

        /// <summary>
        /// Same scheme for status codes; here "T" means Top-Off, while for programs it means Test.
        /// </summary>
        internal string getStatusProperName()
        {
            switch (status)
            {
                case "C":
                    return "Charge";
                case "D":
                    return "Discharge";
                case "P":
                    return "Pause";
                case "T":
                    return "Top-Off";
                case "F":
                    return "Full";
                case "E":
                    return "Error";
                case "-":
                    return "-";
                default:
                    return status ?? "invalid"; 
            }
        }


        /// <summary>
        /// Picks the charged-capacity figure from the newest queued status. After Full it returns
        /// the stored lastChargeCapacity. While charging, topping off, or pausing right after a
        /// charge it returns the live capacity, and otherwise 0. Example: statuses ["D","C","P"]
        /// give capacity, while ["C","D","P"] give 0.
        /// </summary>
        internal int getChargeCapIfTrue()
        {
            if (lastThreeStatus.getLast()=="F")
            {
                return lastChargeCapacity;
            }
            else if (lastThreeStatus.getLast() == "C")
            {
                return capacity;
            }
            else if (lastThreeStatus.getLast() == "P" && lastThreeStatus.getSecondToLast()=="C")
            {
                return capacity;
            }
            else if (lastThreeStatus.getLast() == "T")
            {
                return capacity;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Branches are tried in order. The first branch reads the status field rather than the
        /// queue. Example: status P, second-to-last queued status D and capacity 0 return
        /// lastDischargeCapacity.
        /// </summary>
        internal int getDischargeCapIfTrue()
        {
            if (getStatusProperName()=="Pause" && lastThreeStatus.getSecondToLast()=="D") 
            { 
                if (capacity > 0)
                {
                    return capacity;
                }
                
                else return lastDischargeCapacity; 
             
            }
			else if (lastThreeStatus.getLast() == "D")
			{
				return capacity;
			}
            else if (lastThreeStatus.getLast() == "P" && lastTwoPrograms.getLast() == "D" && lastThreeStatus.getElementAt(1)!="C")
            {
                // A pause counts as discharge when the newest program is D and the status before
                // the pause was not Charge.
                return capacity;
            }
            else if (lastTwoPrograms.getLast() == "D" && lastThreeStatus.getLast()!="C"&& lastThreeStatus.getElementAt(1)!="C" && lastThreeStatus.getLast() != "T" && lastThreeStatus.getLast() != "F")
            {
                // Reached when the program is D, neither of the two newest statuses is Charge, and
                // the newest is not Top-Off or Full; for example, statuses ["","P","E"].
                return capacity;
            }
            else
            {
                return 0;
            }
        }
       
        /// <summary>
        /// Two-slot string history that ignores a repeat of its newest value once both slots are
        /// non-empty. Example: ["C","D"] plus "D" stays ["C","D"], but ["","D"] plus "D" becomes
        /// ["D","D"].
        /// </summary>
        public class FixedSizedQueue2<T>
        {
            private ConcurrentQueue<string> q = new ConcurrentQueue<string>();

            public int Limit = 2;
            public FixedSizedQueue2()
            {
                
            }

            public void Enqueue(string obj)
            {
                if (q.Count==Limit)
                {
                    if (obj.Equals(q.ElementAt(q.Count - 1)) && !q.ElementAt(q.Count - 2).Equals("") && !q.ElementAt(q.Count - 1).Equals(""))
                    {
                        return;
                    }
                }

                // The value is added first, then the oldest entries are dropped until Count is
                // back within Limit.
                q.Enqueue(obj);
                lock (this)
                {
                    string overflow;
                    while (q.Count > Limit && q.TryDequeue(out overflow)){ }
                }
            }

            /// <summary>
            /// These positions hold only while the queue has exactly two entries, which the
            /// constructor seeding and trimming maintain.
            /// </summary>
            public string getSecondToLast()
            {
                return q.ElementAt(0);
            }

            public string getLast()
            {
                return q.ElementAt(1);
            }

            public string getElementAt(int index)
            {
                return q.ElementAt(index);
            }

			/// <summary>
			/// Reports a change when the newest value differs from the older one, unless the older
			/// one is "-"; a queue with fewer than two entries always counts as changed.
			/// </summary>
			public bool hasChanged()
			{
				if (q.Count < 2)
				{
					return true;
				}

				else if(!q.ElementAt(1).Equals(q.ElementAt(0))&& q.ElementAt(0)!="-")
				{
					return true;
				}
				else
				{
					return false;
				}

			}
        }
       
		/// <summary>
		/// Three-slot version of the same history, where a repeat is ignored only when all three
		/// entries are non-empty.
		/// </summary>
		public class FixedSizedQueue3<T>
		{
			private ConcurrentQueue<string> q = new ConcurrentQueue<string>();

			public int Limit = 3;

			public FixedSizedQueue3()
			{

			}

			public void Enqueue(string obj)
			{
				if (q.Count == Limit)
				{
					if (obj.Equals(q.ElementAt(q.Count - 1)) && !q.ElementAt(q.Count - 3).Equals("") && !q.ElementAt(q.Count - 2).Equals("") && !q.ElementAt(q.Count - 1).Equals(""))
					{
						return;
					}
				}

				q.Enqueue(obj);
				lock (this)
				{
					string overflow;
					while (q.Count > Limit && q.TryDequeue(out overflow)) { }
				}
			}

            public string getThirdToLast()
            {
                return q.ElementAt(0);
            }
            
            public string getSecondToLast()
			{
				return q.ElementAt(1);
			}

			public string getLast()
			{
				return q.ElementAt(2);
			}

			public string getElementAt(int index)
			{
				return q.ElementAt(index);
			}

			/// <summary>
			/// Compares the two newest entries and, unlike the two-slot version, makes no exception
			/// for "-".
			/// </summary>
			public bool hasChanged()
			{
				if (q.Count < 3)
				{
					return true;
				}

				else if (!q.ElementAt(q.Count-2).Equals(q.ElementAt(q.Count-1)))
				{
					return true;
				}
				else
				{
					return false;
				}

			}
		}
       
        /// <summary>
        /// The live capacity counts as charge only while the newest program is C.
        /// </summary>
        public int getCurrentCharge()
        {
            if(lastTwoPrograms.getLast()=="C")
            {
                return capacity;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Refresh and Test programs count as discharge, as well as Discharge itself.
        /// </summary>
        public int getCurrentDischarge()
        {
            if (lastTwoPrograms.getLast() == "D")
            {
                return capacity;
            }
            else if (lastTwoPrograms.getLast() == "R")
            {
                return capacity;
            }
			else if (lastTwoPrograms.getLast() == "T")
			{
				return capacity;
			}
			else
            {
                return 0;
            }
        }
    }

}
