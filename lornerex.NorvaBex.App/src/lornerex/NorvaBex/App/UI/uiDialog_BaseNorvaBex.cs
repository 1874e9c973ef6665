using lornerex.App.Localization;
using lornerex.App.UI;

namespace lornerex.NorvaBex.App.UI;

/// <summary>
/// Dialog base of the NorvaBex edit dialogs: a caption, Cancel and Confirm; Confirm runs
/// <see cref="Dialog_Confirm"/>, which accepts when the input is complete.
/// </summary>
internal class uiDialog_BaseNorvaBex : uiDialog_Window
{
  private static readonly bbLoc locCancel = new("uiDialog_BaseNorvaBex.Cancel", nameof(locCancel), bbLocalizationPriority.Normal);
  private static readonly bbLoc locConfirm = new("uiDialog_BaseNorvaBex.Confirm", nameof(locConfirm), bbLocalizationPriority.Normal);

  public uiDialog_BaseNorvaBex(string? caption = null, uiStyle? style = null) : base(null, style)
  {
    Setup.Caption(caption ?? string.Empty);
    CancelButton = AddButton(locCancel, null, _ => DialogResult.Cancel());
    AcceptButton = AddButton(locConfirm, null, _ => Dialog_Confirm());
  }

  /// <summary>Confirm: takes the input and accepts; the default accepts at once.</summary>
  protected virtual void Dialog_Confirm() => DialogResult.Accept();

  /// <summary>Shows the dialog over the root; true when it was accepted.</summary>
  protected static Task<bool> DialogShow(uiDialog_BaseNorvaBex dialog) => uiEngine.Root.ShowDialog(dialog);
}
