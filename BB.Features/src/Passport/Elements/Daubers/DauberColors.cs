/*
 * Named RGB colours offered for daubers, held as shared static readonly values; Black reuses the
 * engine's predefined colour.
 */
using Monosyne;

namespace BB.Features.Passport.Elements.Daubers
{
    public static class DauberColors
    {
        public static readonly Color Red = new Color(194, 0, 21);
        public static readonly Color Purple = new Color(210, 0, 210);
        public static readonly Color Lime = new Color(117, 229, 0);
        public static readonly Color Blue = new Color(0, 96, 255);
        public static readonly Color Orange = new Color(255, 110, 0);
        public static readonly Color Black = Color.Black;
        public static readonly Color Plum = new Color(91, 0, 91);
        public static readonly Color Green = new Color(34, 67, 0);
        public static readonly Color Navy = new Color(0, 40, 107);
        public static readonly Color Brown = new Color(74, 32, 0);
        public static readonly Color Pink = new Color(220, 57, 70);
    }
}
