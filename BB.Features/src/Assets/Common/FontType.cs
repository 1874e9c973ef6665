/*
 * Font style, regular or stroke, used with FontName only for bitmap font lookup.
 */
namespace BB.Features.Assets.Common
{
    public enum FontType
    {
        Regular,
        Stroke
    }
}
