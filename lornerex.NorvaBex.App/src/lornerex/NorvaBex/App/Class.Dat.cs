/*
 * Gathers the style keys that AppTheme values are looked up by, nested as Class.Dat; every
 * constant is a string equal to its own identifier, so code can name a key at compile time instead
 * of typing a literal.
 */
namespace lornerex.NorvaBex.App;

/// <summary>Style values of <see cref="AppTheme"/>: font, sizes and margins (theme size strings), style classes.</summary>
internal static class Class
{
  internal static class Dat
  {
    /// <summary>
    /// The key string changes with the identifier, so the theme's entries must use the same
    /// spelling as these names.
    /// </summary>
    internal const string uiFontDefault = nameof(uiFontDefault);
    internal const string bbFontSizeMedium = nameof(bbFontSizeMedium);
    internal const string bbFontSizeTitle = nameof(bbFontSizeTitle);
    internal const string bbClassUi_List = nameof(bbClassUi_List);
    internal const string bbClassUi_Input = nameof(bbClassUi_Input);
    internal const string bbPaddingControl = nameof(bbPaddingControl);
    internal const string bbPaddingPanel = nameof(bbPaddingPanel);
    internal const string bbMarginHorizontal = nameof(bbMarginHorizontal);
    internal const string bbMarginLine = nameof(bbMarginLine);
    internal const string bbEdge = nameof(bbEdge);
    internal const string bbSpacing = nameof(bbSpacing);
    internal const string bbSizeHeight_Item = nameof(bbSizeHeight_Item);
    internal const string bbSizeWidth_Label = nameof(bbSizeWidth_Label);
    internal const string bbWidthStatusInformations = nameof(bbWidthStatusInformations);
    internal const string bbRelative_5_100 = nameof(bbRelative_5_100);
    /// <summary>
    /// bb__ through bb4_30 follow the same rule: their values are exactly these identifiers.
    /// </summary>
    internal const string bb__ = nameof(bb__);
    internal const string bb__2 = nameof(bb__2);
    internal const string bb__4 = nameof(bb__4);
    internal const string bb__5 = nameof(bb__5);
    internal const string bb2__ = nameof(bb2__);
    internal const string bb4_30 = nameof(bb4_30);
  }
}
