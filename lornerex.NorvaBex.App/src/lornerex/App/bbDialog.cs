using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.App;
using ShellCore;

namespace lornerex.App;

/// <summary>
/// Dialog base of the NorvaBex dialogs over <see cref="uiDialog_Window"/>: a title, the logged-in API and
/// token, an optional OK/Cancel bar (<see cref="ContentSetup"/>) and a window handle that sets the result.
/// </summary>
internal class bbDialog : uiDialog_Window
{
  private static readonly bbLoc locCancel = new("bbDialog.Cancel", nameof(locCancel), bbLocalizationPriority.Normal);
  private static readonly bbLoc locOk = new("bbDialog.Ok", nameof(locOk), bbLocalizationPriority.Normal);

  private readonly bbDialogWindow window;

  public bbDialog(string? classes = null, uiStyle? style = null) : base(classes, style)
  {
    window = new bbDialogWindow(this);
    RefreshTitle();
  }

  public bbDialog(bbLoc caption) : this()
  {
    LocBind(caption, SetTitle);
  }

  /// <summary>Adds the Cancel and OK buttons; OK runs <see cref="Accept"/>.</summary>
  protected void ContentSetup()
  {
    CancelButton = AddButton(locCancel, null, _ => DialogResult.Cancel());
    AcceptButton = AddButton(locOk, null, _ => Accept());
  }

  /// <summary>OK: accepts the dialog.</summary>
  protected virtual void Accept() => DialogResult.Accept();

  /// <summary>Sets the title from the dialog's state; called once the base is built and on language change.</summary>
  protected virtual void RefreshTitle() { }

  protected override void OnLocChanged()
  {
    base.OnLocChanged();
    RefreshTitle();
  }

  public void SetTitle(string title) => Setup.Caption(title ?? string.Empty);

  /// <summary>Shows the dialog over the root; true when it was accepted.</summary>
  public Task<bool> Show() => uiEngine.Root.ShowDialog(this);

  protected API_WELMERIO_INTERFACE Api() => AppState.Api;

  protected string Token() => AppState.AccessToken;

  public bbDialogWindow Window() => window;
}

/// <summary>The shown window of a <see cref="bbDialog"/>: its result code, commit (accept) and close.</summary>
internal class bbDialogWindow
{
  private readonly bbDialog dialog;

  internal bbDialogWindow(bbDialog dialog) => this.dialog = dialog;

  /// <summary>The result code the dialog closed with (0 until set).</summary>
  public int Result { get; private set; }

  public void SetResult(int result) => Result = result;

  /// <summary>Marks the dialog accepted.</summary>
  public void Commit() => dialog.DialogResult.Accept();

  /// <summary>Closes the dialog; without a commit it closes cancelled.</summary>
  public void Close() => dialog.DialogResult.Cancel();
}

/// <summary>Builds a <see cref="bbDialog"/> of captioned panels and bottom buttons.</summary>
internal class bbDialogBuilder
{
  private readonly bbDialog dialog;

  public bbDialogBuilder(bbDialog dialog) => this.dialog = dialog;

  /// <summary>Adds a captioned panel to the dialog's content.</summary>
  /// <param name="horizontal">Controls flow side by side instead of one under another.</param>
  /// <param name="hidden">The panel starts hidden.</param>
  public bbDialogBuilderPanel AddPanel(bbLoc caption, bbLoc? hint, bool horizontal, bool hidden)
    => new bbDialogBuilderPanel(dialog.Content, caption, hint, horizontal, hidden);

  public uiButton AddButton(bbLoc caption, Action<uiButton> onClick, string name)
  {
    uiButton button = dialog.AddButton(caption, null, onClick);
    button.Name = name;
    return button;
  }
}

/// <summary>A captioned group of controls in a <see cref="bbDialogBuilder"/> dialog.</summary>
internal class bbDialogBuilderPanel
{
  private readonly uiObject items;

  internal bbDialogBuilderPanel(uiObject parent, bbLoc caption, bbLoc? hint, bool horizontal, bool hidden)
  {
    uiObject panel = parent.Add<uiObject>(p => p.Setup.Layout_Dock_Top(uiAlign.Stretch).Width_Fit().Height_Content().Spacing("0.25h"));
    panel.Add<uiText>(t => t.Setup.Layout_Dock_Top(uiAlign.Stretch).Text(caption).FontBold());
    if (hint != null) panel.Add<uiText>(t => t.Setup.Layout_Dock_Top(uiAlign.Stretch).Text(hint));
    items = panel.Add<uiObject>(p => p.Setup.Layout_Dock_Top(uiAlign.Stretch).Width_Fit().Height_Content().Spacing("0.25h"));
    horizontalFlow = horizontal;
    if (hidden) panel.IsVisible = false;
  }

  private readonly bool horizontalFlow;

  /// <summary>A text field captioned <paramref name="label"/>, with <paramref name="hint"/> as its hint.</summary>
  public uiControlText AddText(bbLoc label, bbLoc? hint)
    => Add<uiControlText>(label, c => { if (hint != null) c.LocBind(hint, s => c.Hint = s); });

  /// <summary>A choice captioned <paramref name="label"/>, with <paramref name="hint"/> as its hint.</summary>
  public uiControlCombo AddCombo(bbLoc label, bbLoc? hint = null)
    => Add<uiControlCombo>(label, c => { if (hint != null) c.LocBind(hint, s => c.Hint = s); });

  /// <summary>A note (a line of text) in the panel; without a text it starts empty.</summary>
  public uiNote AddNote(bbLoc? text) => new uiNote(items, text);

  /// <summary>Two controls side by side in one row captioned <paramref name="label"/>.</summary>
  public (T1, T2) Add<T1, T2>(bbLoc label, Action<T1>? configure1, Action<T2>? configure2) where T1 : uiControlBase where T2 : uiControlBase
  {
    T1? first = null;
    T2? second = null;
    items.Add<uiObject>(row =>
    {
      row.Setup.Layout_Dock_Top(uiAlign.Stretch).Width_Fit().Height_Content().Spacing("0.25h");
      first = row.Add<T1>(c => { c.Setup.Layout_Flow(null, null, false, false); c.LocBind(label, s => c.CaptionText = s); configure1?.Invoke(c); });
      second = row.Add<T2>(c => { c.Setup.Layout_Flow(null, null, false, false); configure2?.Invoke(c); });
    });
    return (first!, second!);
  }

  /// <summary>Adds a text field captioned <paramref name="label"/>.</summary>
  public uiControlText Text(bbLoc label, Action<uiControlText>? configure) => Add(label, configure);

  /// <summary>Adds a control captioned <paramref name="label"/>.</summary>
  public T Add<T>(bbLoc label, Action<T>? configure) where T : uiControlBase
  {
    return items.Add<T>(c =>
    {
      if (horizontalFlow) c.Setup.Layout_Flow(null, null, false, false);
      else c.Setup.Layout_Dock_Top(uiAlign.Stretch);
      c.LocBind(label, s => c.CaptionText = s);
      configure?.Invoke(c);
    });
  }
}

/// <summary>Reloads the dashboard the screens share (<see cref="AppState.Dashboard"/>).</summary>
internal static class bbDashBoard
{
  /// <summary>Loads the dashboard in the background; a failure is shown, the cached dashboard stays.</summary>
  public static async void Reload()
  {
    try
    {
      var response = await AppState.Api.DashBoardLoad(new API_DashBoardLoad_Request { Token = AppState.AccessToken });
      if (response.Dashboard != null) AppState.Dashboard = response.Dashboard;
      AppState.MarkChanged();
    }
    catch (Exception ex)
    {
      await uiDialog_Error.Show(ex);
    }
  }
}
