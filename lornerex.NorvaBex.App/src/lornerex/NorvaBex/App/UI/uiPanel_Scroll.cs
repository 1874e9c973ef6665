using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using ShellCore;

namespace lornerex.NorvaBex.App.UI;

/// <summary>A scrolling panel of captioned groups and buttons that fills its parent.</summary>
internal class uiPanel_Scroll
{
  private readonly uiObject panel;
  private uiObject? buttons;

  public uiPanel_Scroll(uiObject parent)
  {
    panel = parent.Add<uiObject>(p => p.Setup.Layout_Dock_Fill().Size_Fit().Padding("0.5h").Spacing("0.5h").ScrollingV(true));
  }

  /// <summary>A captioned group of fields (see <see cref="bbDialogBuilder.AddPanel"/>).</summary>
  public bbDialogBuilderPanel Group(bbLoc caption, bbLoc? hint, bool horizontal, bool hidden)
    => new bbDialogBuilderPanel(panel, caption, hint, horizontal, hidden);

  /// <summary>A button in the row under the groups.</summary>
  public uiButton Button(bbLoc caption, Action<uiButton> onClick, RES_BITMAP? image)
  {
    buttons ??= panel.Add<uiObject>(p => p.Setup.Layout_Dock_Top(uiAlign.Stretch).Width_Fit().Height_Content().Spacing("0.25h"));
    return buttons.Add<uiButton>(b =>
    {
      b.Setup.Layout_Flow(null, null, false, false).Caption(caption).OnClick(onClick);
      if (image != null) b.Setup.Image(image);
    });
  }
}

/// <summary>The logged-in API and token as the personal page reads them (held by <see cref="AppState"/>).</summary>
internal static class StaticData
{
  public static API_WELMERIO_INTERFACE AppCore => AppState.Api;

  public static string Login_Token => AppState.AccessToken;
}

/// <summary>Button images of the personal page (blank placeholders unless embedded).</summary>
internal static class _Ni
{
  public static readonly RES_BITMAP A10_Back = new RES_BITMAP_Placeholder("images.icons.back-24.png", 24, 24);
  public static readonly RES_BITMAP A10_Save = new RES_BITMAP_Placeholder("images.icons.save-24.png", 24, 24);
}
