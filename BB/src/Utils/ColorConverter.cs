/*
 * Converts between 0xRRGGBB integers and colors, and parses hex or decimal strings into colors.
 */
using System;
using Monosyne;

namespace BB.Utils
{
    public class ColorConverter : IColorConverter
    {
        public Color ToColor(int value)
        {
            // Only the low 24 bits are read, so any higher byte is dropped: 0x123456 gives R 0x12,
            // G 0x34, B 0x56.
            var r = (byte) ((value & 0xFF0000) >> 16);
            var g = (byte) ((value & 0xFF00) >> 8);
            var b = (byte) ((value & 0xFF));
            return new Color(r, g, b);
        }

        public int ToInt(Color color)
        {
            return color.B | color.G << 8 | color.R << 16;
        }

        public bool TryConvertToColor(string valueStr, out Color color)
        {
            if (string.IsNullOrEmpty(valueStr))
            {
                color = default(Color);
                return false;
            }
            
            // Hex form needs "x" at index 1, as in "0x00FF00"; Convert.ToInt32 with base 16
            // accepts that prefix. Other strings fall through to decimal parsing.
            if (valueStr.IndexOf("x", StringComparison.OrdinalIgnoreCase) == 1)
            {
                try
                {
                    var value = Convert.ToInt32(valueStr, 16);
                    color = ToColor(value);
                    return true;
                }
                catch (Exception)
                {
                    color = default(Color);
                    return false;
                }
            }
            
            // Decimal input such as "255" yields a color with only blue set to 255.
            if (int.TryParse(valueStr, out var intColor))
            {
                color = ToColor((int)intColor);
                return true;
            }
            
            color = default(Color);
            return false;
        }
    }
}
