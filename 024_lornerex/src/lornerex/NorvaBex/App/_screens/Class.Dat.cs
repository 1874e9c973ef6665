namespace lornerex.NorvaBex.App;

/// <summary>Style values of <see cref="AppTheme"/>: font, sizes and margins (theme size strings), style classes.</summary>
internal static class Class
{
  internal static class Dat
  {
    internal const string uiFontDefault = "Arial";
    internal const string bbFontSizeMedium = "1.1f";
    internal const string bbFontSizeTitle = "1.3f";
    internal const string bbClassUi_List = "ui-list";
    internal const string bbClassUi_Input = "ui-input";
    internal const string bbPaddingControl = "0.5h";
    internal const string bbPaddingPanel = "0.5h";
    internal const string bbMarginHorizontal = "0 1x";
    internal const string bbMarginLine = "0.5x";
    internal const string bbEdge = "1x";
    internal const string bbSpacing = "0.25h";
    internal const string bbSizeHeight_Item = "2h";
    internal const string bbSizeWidth_Label = "12x";
    internal const string bbWidthStatusInformations = "40x";
    internal const string bbRelative_5_100 = "5x";
    internal const string bb__ = "0.25h";
    internal const string bb__2 = "0.25h";
    internal const string bb__4 = "0.25h";
    internal const string bb__5 = "0.5h";
    internal const string bb2__ = "0.5h 0 0.25h 0";
    internal const string bb4_30 = "30x";
  }
}
