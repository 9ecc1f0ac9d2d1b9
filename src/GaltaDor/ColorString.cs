/*
 * Parses a color string such as "#AARRGGBB" into a Color, skipping the first character and reading
 * each following two-character hex pair as alpha, red, green and blue.
 */
using System;
using System.Windows.Media;

namespace GaltaDor
{
    public class ColorString
    {
        public static Color ConvertStringToClor(string color)
        {
            byte a = Convert.ToByte(Convert.ToUInt32(color.Substring(1,2), 16));
            byte r = Convert.ToByte(Convert.ToUInt32(color.Substring(3,2), 16));
            byte g = Convert.ToByte(Convert.ToUInt32(color.Substring(5,2), 16));
            byte b = Convert.ToByte(Convert.ToUInt32(color.Substring(7,2), 16));

            return Color.FromArgb(a, r, g, b);
        }
    }
}
