/*
 * Maps a FontName to a bitmap or TrueType font name and checks whether a font can render a given
 * text.
 */
namespace BB.Features.Assets.Common
{
    public interface ICommonFonts
    {
        string GetBitmapFontName(FontName name, FontType type);

        string GetTrueTypeFontName(FontName name);

        bool CanShowText(FontName fontName, FontType type, string text);
    }
}
