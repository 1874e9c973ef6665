/*
 * Asks a yes/no question in a modal window with a themed header; Show resolves to the result of
 * ShowDialog, which the two buttons drive by calling Accept or Cancel.
 */
using SkiaSharp;
using lornerex.App.Localization;

namespace lornerex.App.UI;

public class uiDialog_Confirm : uiDialog_Window
{
  private static readonly bbLoc LOC_Caption = new("lornerex.App.UI.uiDialog_Confirm.caption", "Potvrzení", bbLocalizationPriority.Normal, "potvrzovací dialog - titulek");

  private static readonly bbLoc LOC_Yes = new("lornerex.App.UI.uiDialog_Confirm.yes", "Ano", bbLocalizationPriority.Normal, "potvrzovací dialog - výchozí souhlasné tlačítko");

  private static readonly bbLoc LOC_No = new("lornerex.App.UI.uiDialog_Confirm.no", "Ne", bbLocalizationPriority.Normal, "potvrzovací dialog - výchozí zamítavé tlačítko");

  public uiDialog_Confirm(string question, string yesCaption = null, string noCaption = null) : base(null, null)
  {
    Setup.Caption(LOC_Caption);
    HeaderControl.Setup.ColorBackground(Theme.Color_DialogCaptionConfirm);
    Content.Add<uiText>(t => t.Setup.Layout_Flow().Text(question));
    // The No button is added first and cancels; Yes accepts. A caller's caption replaces a default
    // only when it is non-null.
    Setup.Button(noCaption ?? LOC_No, null, _ => DialogResult.Cancel())
        .Button(yesCaption ?? LOC_Yes, null, _ => DialogResult.Accept());
  }

  public static async Task<bool> Show(string question, string yesCaption = null, string noCaption = null)
  {
    var dlg = new uiDialog_Confirm(question, yesCaption, noCaption);
    return await uiEngine.Root.ShowDialog(dlg);
  }
}
