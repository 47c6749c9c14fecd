// Stand-in for the LiveCharts chart library (LiveCharts, LiveCharts.Wpf, LiveCharts.Geared,
// LiveCharts.WinForms): its charts are WPF controls, which Mono lacks, and no LiveCharts
// package is served. It holds only the members that the program calls, keeps what it is
// given and draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LiveCharts
{
    public enum SeriesOrientation
    {
        Horizontal,
        Vertical,
        All
    }

    public enum AxisPosition
    {
        LeftBottom,
        RightTop
    }

    /// <summary>
    /// The values of one series.
    /// </summary>
    public interface IChartValues : IEnumerable
    {
    }

    public interface ISeriesView
    {
        IChartValues Values { get; set; }
    }

    public class SeriesCollection : List<ISeriesView>
    {
    }

    /// <summary>
    /// The point that a click on a chart hands to DataClick.
    /// </summary>
    public class ChartPoint
    {
    }

    public delegate void DataClickHandler(object sender, ChartPoint chartPoint);

    /// <summary>
    /// Keeps the mapper registered for each value type.
    /// </summary>
    public static class Charting
    {
        private static Dictionary<Type, object> mappers = new Dictionary<Type, object>();

        public static void For<T>(object config, SeriesOrientation orientation = SeriesOrientation.All)
        {
            mappers[typeof(T)] = config;
        }
    }
}

namespace LiveCharts.Configurations
{
    public static class Mappers
    {
        public static CartesianMapper<T> Xy<T>()
        {
            return new CartesianMapper<T>();
        }
    }

    /// <summary>
    /// Tells how a value is placed: its X and its Y.
    /// </summary>
    public class CartesianMapper<T>
    {
        private Func<T, double> x;
        private Func<T, double> y;

        public CartesianMapper<T> X(Func<T, double> predicate)
        {
            x = predicate;
            return this;
        }

        public CartesianMapper<T> Y(Func<T, double> predicate)
        {
            y = predicate;
            return this;
        }
    }
}

namespace LiveCharts.Wpf
{
    public class Axis
    {
        public Axis()
        {
            MinValue = double.NaN;
            MaxValue = double.NaN;
            ShowLabels = true;
            FontFamily = "Segoe UI";
            FontSize = 11;
            FontStyle = "Normal";
        }

        public Func<double, string> LabelFormatter { get; set; }
        public bool ShowLabels { get; set; }
        public double MinValue { get; set; }
        public double MaxValue { get; set; }
        public AxisPosition Position { get; set; }
        public bool DisableAnimations { get; set; }
        public string FontFamily { get; set; }
        public double FontSize { get; set; }
        public string FontStyle { get; set; }
    }

    public class AxesCollection : List<Axis>
    {
    }
}

namespace LiveCharts.Geared
{
    public enum Quality
    {
        Low,
        Medium,
        High,
        Highest
    }

    public class GearedValues<T> : List<T>, IChartValues
    {
        public Quality Quality { get; private set; }

        public GearedValues<T> WithQuality(Quality quality)
        {
            Quality = quality;
            return this;
        }
    }

    public class GLineSeries : ISeriesView
    {
        public string Title { get; set; }
        public IChartValues Values { get; set; }
        public double PointGeometrySize { get; set; }
        public double StrokeThickness { get; set; }
        public double LineSmoothness { get; set; }
        public System.Windows.Media.Brush Stroke { get; set; }
        public System.Windows.Media.Brush Fill { get; set; }
        public int ScalesYAt { get; set; }
    }
}

namespace LiveCharts.WinForms
{
    /// <summary>
    /// The chart control: keeps its series and axes, draws only its background, and raises
    /// DataClick when it is clicked.
    /// </summary>
    public class CartesianChart : UserControl
    {
        public CartesianChart()
        {
            Series = new SeriesCollection();
            AxisX = new LiveCharts.Wpf.AxesCollection();
            AxisY = new LiveCharts.Wpf.AxesCollection();
        }

        public SeriesCollection Series { get; set; }
        public LiveCharts.Wpf.AxesCollection AxisX { get; set; }
        public LiveCharts.Wpf.AxesCollection AxisY { get; set; }
        public bool DisableAnimations { get; set; }
        public object DataTooltip { get; set; }

        public event DataClickHandler DataClick;

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (DataClick != null)
            {
                DataClick(this, new ChartPoint());
            }
        }
    }
}
