using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.App;
using SkiaSharp;

namespace BELRARIX.BRIDADOR;

/// <summary>
/// Page of the company's user screens (holidays): a <see cref="uiPage"/> whose tool bar and refresh steps go by
/// the names these screens use.
/// </summary>
internal class AppUser : uiPage
{
  public AppUser(string? name = null, uiStyle? style = null) : base(name, style)
  {
  }

  protected API_WELMERIO_INTERFACE API => Core;

  protected string Token => GetToken();

  public override void NavigationButtons(uiObject panel) => ui_SetupToolbar(panel);

  protected override void OnRefresh() => ui_Refresh();

  /// <summary>Adds the page's tool bar buttons.</summary>
  public virtual void ui_SetupToolbar(uiObject parent) { }

  /// <summary>The page is shown again or the language changed: texts and lists are set again.</summary>
  protected virtual void ui_Refresh() { }
}

/// <summary>Builders of the user screens: a title row, tile lists, tile buttons and info tiles.</summary>
internal static class AppUserElements
{
  /// <summary>A title row (<see cref="AppTheme.Card(uiObject, out uiText, string)"/>).</summary>
  public static uiObject ui_CreateText(this uiObject parent, out uiText text, string title) => parent.Card(out text, title);

  /// <summary>A list whose tiles flow in rows.</summary>
  public static uiObject ui_CreateTileList(this uiObject parent)
    => parent.Add<uiObject>(o => o.Setup.Layout_Dock_Top(uiAlign.Stretch).Width_Fit().Height_Content().Padding(Class.Dat.bbPaddingPanel).Spacing(Class.Dat.bbSpacing));

  /// <summary>
  /// A tile holding a button; its colour by priority error, success, normal, else neutral, its icon warning first (as
  /// <see cref="AppTheme.Button"/>).
  /// </summary>
  public static uiTile ui_CreateTileButton(this uiObject list, string text, Action<uiButton> onClick, bool normal, bool error, bool warning, bool successful)
  {
    uiTile tile = list.Add<uiTile>(t => t.Setup.Layout_Flow(null, null, false, false).Width("20x").Height_Content());
    tile.Add<uiObject>(o => o.Setup.Layout_Dock_Fill().Size_Fit()).Button(text, onClick, normal, error, warning, successful);
    return tile;
  }

  /// <summary>A tile with a line of text in <paramref name="color"/> (or the form colour).</summary>
  public static uiTile ui_CreateTileInfo(this uiObject list, string text, SKColor? color, bool margin)
  {
    uiTile tile = list.Add<uiTile>(t => t.Setup.Layout_Flow(null, null, false, false).Width("20x").Height_Content());
    tile.TextInfo(text, color, margin);
    return tile;
  }
}

/// <summary>Colours of the user screens.</summary>
internal static class core_ui_style
{
  public static readonly SKColor color_yellow = AppTheme.Yellow;
}

/// <summary>Images of the user screens (blank placeholders unless embedded).</summary>
internal static class core_ui_bitmaps
{
  public static readonly RES_BITMAP reset = new RES_BITMAP_Placeholder("images.icons.reset-24.png", 24, 24);
}
