// Stand-in for Silverlight's System.Windows.Media: brushes and colours as plain values.
using System;
using System.Linq;
using System.Reflection;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A, R, G, B;

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }

        /// <summary>
        /// Gives the matching Colors property's name, such as Red, where Silverlight's
        /// Color.ToString always gives the #AARRGGBB hex form.
        /// </summary>
        public override string ToString()
        {
            Color self = this;
            var named = typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(p => ((Color)p.GetValue(null, null)).Equals(self));
            return named != null ? named.Name : string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B);
        }
    }

    public static class Colors
    {
        public static Color Red { get { return Color.FromArgb(255, 255, 0, 0); } }

        public static Color White { get { return Color.FromArgb(255, 255, 255, 255); } }
    }

    public class Brush
    {
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }

        public override string ToString()
        {
            return Color.ToString();
        }
    }
}
