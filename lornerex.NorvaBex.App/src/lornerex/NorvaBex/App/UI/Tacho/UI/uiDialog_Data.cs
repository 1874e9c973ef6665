using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.App.UI.Tacho.UI;

/// <summary>
/// A data view shown as a page (<see cref="uiPage"/>): its caption is the header its form shows, the session's API
/// (<see cref="Talker"/>) and token, and a step run when it is shown again.
/// </summary>
internal class uiDialog_Data : uiPage
{
  public uiDialog_Data(string? caption = null, uiStyle? style = null) : base(null, style)
  {
    if (caption != null) Title(caption);
  }

  public new void Caption(string caption) => Title(caption);

  /// <summary>The form that shows the view (its header is set with <see cref="RequestForm.SetContent"/>).</summary>
  public RequestForm? DockOwner() => RequestForm();

  /// <summary>The header the form shows: the caption.</summary>
  public string bbx_Header() => GetTitle();

  public API_WELMERIO_INTERFACE? Talker() => GetApi();

  public string bbx_Token() => GetToken();

  protected override void OnRefresh() => OnAppearStop();

  /// <summary>The view is shown again (back, language change).</summary>
  public virtual void OnAppearStop() { }
}

/// <summary>Buttons of the data views.</summary>
internal static class uiButtonFactory
{
  /// <summary>
  /// A button in <paramref name="owner"/>: docked at the top over the full width or flowing; it starts disabled when
  /// dimmable, with the check icon when its icon is valid, and bold when its caption is valid.
  /// </summary>
  public static uiButton Default(uiObject owner, string caption, Action<uiButton> action, bool isDockFill, bool isDimmable, bool isIconValid, bool isCaptionValid)
    => owner.Add<uiButton>(b =>
    {
      if (isDockFill) b.Setup.Layout_Dock_Top(uiAlign.Stretch);
      else b.Setup.Layout_Flow(null, null, false, false);
      b.Setup.Caption(caption).OnClick(action);
      if (isIconValid) b.Setup.Image(AppIcons.SymbolCheck);
      if (isCaptionValid) b.TextControl.Setup.FontBold();
      b.IsEnabled = !isDimmable;
    });
}
