using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using SkiaSharp;
using ShellCore;

namespace lornerex.NorvaBex.App;

/// <summary>The elements of the export page, as <see cref="AppTheme"/> builds them.</summary>
internal static class UI_Elements
{
  /// <summary>A title row (<see cref="AppTheme.Card(uiObject, out uiText, string)"/>), bound to the language.</summary>
  public static uiObject Text(uiObject parent, out uiText text, bbLoc title)
  {
    uiObject row = parent.Card(out text, title.GetText());
    return row;
  }

  /// <summary>A line of text (<see cref="AppTheme.TextInfo"/>).</summary>
  public static uiText Text(uiObject parent, string text, SKColor? color, bool margin) => parent.TextInfo(text, color, margin);

  /// <summary>A panel for a group of rows (<see cref="AppTheme.Panel"/>).</summary>
  public static uiObject Object(uiObject parent) => parent.Panel();

  /// <summary>A list button (<see cref="AppTheme.Button"/>).</summary>
  public static uiButton Button(uiObject parent, string caption, Action<uiButton> onClick, bool normal, bool error, bool warning, bool successful)
    => parent.Button(caption, onClick, normal, error, warning, successful);

  public static uiButton Button(uiObject parent, bbLoc caption, Action<uiButton> onClick, bool normal, bool error, bool warning, bool successful)
    => parent.Button(caption.GetText(), onClick, normal, error, warning, successful);
}

/// <summary>Settings and data of the export page.</summary>
internal static class AppData
{
  /// <summary>The folder the downloads are exported to (folder mode); empty until one is picked.</summary>
  public static readonly bbSetting<string> ExportFolder = new("Export:Downloads_Folder", string.Empty, "Export:Downloads_Folder:Description");

  public static DashBoard GetDashboard() => AppState.Dashboard;
}
