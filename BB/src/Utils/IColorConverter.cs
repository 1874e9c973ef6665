/*
 * Converts colours to and from ints and try-parses colour strings.
 */
using Monosyne;

namespace BB.Utils
{
    public interface IColorConverter
    {
        Color ToColor(int value);
        int ToInt(Color color);
        bool TryConvertToColor(string valueStr, out Color color);
    }
}
