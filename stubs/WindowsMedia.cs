// Stand-in for the WPF brushes (System.Windows.Media in PresentationCore) and for
// ChildChangedEventArgs (WindowsFormsIntegration): WPF does not exist under Mono. Only the
// members that the program calls.
using System;
using System.Drawing;

namespace System.Windows.Media
{
    public class Brush
    {
        public Brush(Color color)
        {
            Color = color;
        }

        public Color Color { get; private set; }
    }

    public static class Brushes
    {
        public static Brush Blue { get { return new Brush(Color.Blue); } }
        public static Brush Red { get { return new Brush(Color.Red); } }
        public static Brush Green { get { return new Brush(Color.Green); } }
        public static Brush Orange { get { return new Brush(Color.Orange); } }
        public static Brush Transparent { get { return new Brush(Color.Transparent); } }
    }

    public class BrushConverter
    {
        /// <summary>
        /// Makes a brush from an HTML colour, such as "#a1a300" or "Red".
        /// </summary>
        public object ConvertFromString(string value)
        {
            return new Brush(ColorTranslator.FromHtml(value));
        }
    }
}

namespace System.Windows.Forms.Integration
{
    public class ChildChangedEventArgs : EventArgs
    {
    }
}
