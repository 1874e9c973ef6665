/*
 * Shows plain informational text with one OK button that accepts the dialog; when no caption is
 * given, the localized default caption is used.
 */
using lornerex.App.Localization;
using lornerex.UI;

namespace lornerex.App.UI;

/// <summary> Informační dialog s jedním tlačítkem OK. </summary>
[dataComponent(typeName : "Dialog_Message", description : "Dialog informující o sdělení uživateli.")]
public class uiDialog_Message : uiDialog_Window {

  private static readonly bbLoc LOC_Caption = new bbLoc("lornerex.App.UI.uiDialog_Message.caption", "Informace", bbLocalizationPriority.Low, "informační dialog - výchozí titulek");
  private static readonly bbLoc LOC_Ok      = new bbLoc("lornerex.App.UI.uiDialog_Message.ok", "OK", bbLocalizationPriority.Low, "informační dialog - potvrzovací tlačítko");

  public uiDialog_Message(String message, String caption = null, String classes = null, uiStyle style = null) : base(classes, style) {
    this.Setup.Caption(caption ?? LOC_Caption);
    this.Content.Add<uiText>(t => t.Setup.Layout_Flow().Text(message));
    this.Setup.Button(LOC_Ok, button: _ => this.DialogResult.Accept());
    
    // Apply custom style
    this.Style.Apply<uiDialog_Message>(this, classes);
  }

  /// <summary>
  /// Opens through the given caller instead of the root and returns the Boolean from ShowDialog
  /// once the dialog closes.
  /// </summary>
  public static async Task<Boolean> Show(uiObject caller, String message, String caption = null) {
    uiDialog_Message dialog = new uiDialog_Message(message, caption);
    return await caller.ShowDialog(dialog);
  }

}
