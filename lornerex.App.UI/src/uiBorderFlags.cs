/*
 * Bit flags for the four border sides; all combines every side.
 */
namespace lornerex.App.UI;


[Flags]
public enum uiBorderFlags : byte
{
    none = 0,
    left = 1 << 0,
    top = 1 << 1,
    right = 1 << 2,
    bottom = 1 << 3,
    all = left | top | right | bottom
}
