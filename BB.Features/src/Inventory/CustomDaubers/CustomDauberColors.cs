/*
 * Holds the fixed palette of eleven named dauber colors as static read-only Monosyne colors, each
 * built from three hex byte components. Black reuses the library's own constant instead of listing
 * components.
 */
using Monosyne;

namespace BB.Features.Inventory.CustomDaubers
{
    public static class CustomDauberColors
    {
        public static readonly Color Red = new Color(0xc2, 0x00, 0x15);
        public static readonly Color Purple = new Color(0xd2, 0x00, 0xd2);
        public static readonly Color Lime = new Color(0x75, 0xe5, 0x00);
        public static readonly Color Blue = new Color(0x00, 0x60, 0xff);
        public static readonly Color Orange = new Color(0xff, 0x6e, 0x00);
        public static readonly Color Black = Monosyne.Color.Black;
    
        /// <summary>
        /// The second group has five entries and the first has six, counting Black.
        /// </summary>
        public static readonly Color Plum = new Color(0x5b, 0x00, 0x5b);
        public static readonly Color Green = new Color(0x22, 0x43, 0x00);
        public static readonly Color Navy = new Color(0x00, 0x28, 0x6b);
        public static readonly Color Brown = new Color(0x4a, 0x20, 0x00);
        public static readonly Color Pink = new Color(0xdc, 0x39, 0x46);
    }
}
