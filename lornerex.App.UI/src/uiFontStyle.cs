/*
 * Lists the four font styles, with bold and italic combined last.
 */
namespace lornerex.App.UI;


public enum uiFontStyle
{
    Normal,
    Bold,
    Italic,
    BoldItalic,
}
