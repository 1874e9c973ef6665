/*
 * Shows an error dialog whose body is either a plain message or the message chain of an exception,
 * under an error-coloured header with a single Close button that cancels the dialog.
 * WriteException walks the exception recursively and hands each message to WriteMessage, which
 * adds a text line indented by nesting depth. The static Show overloads build the dialog and show
 * it on the root.
 */
using lornerex.App.Localization;
using lornerex.UI;

namespace lornerex.App.UI;

public class uiDialog_Error : uiDialog_Window {

  private static readonly bbLoc LOC_Caption = new bbLoc("lornerex.App.UI.uiDialog_Error.caption", "Chyba", bbLocalizationPriority.Low, "chybový dialog - výchozí titulek");
  private static readonly bbLoc LOC_Close   = new bbLoc("lornerex.App.UI.uiDialog_Error.close", "Zavřít", bbLocalizationPriority.Low, "chybový dialog - zavírací tlačítko");

  public uiDialog_Error(String message, String caption = null) : base() {
    this.Setup.Caption(caption ?? LOC_Caption);
    HeaderControl.Setup.ColorBackground(Theme.Color_DialogCaptionError);
    CaptionControl.Setup.ColorForeground(Theme.Color_DialogCaptionErrorText);
    this.WriteMessage(message, 0);
    this.Setup.Button(LOC_Close, button: _ => DialogResult.Cancel());
  }

  public uiDialog_Error(Exception exception, String caption = null) : base() {
    this.Setup.Caption(caption ?? LOC_Caption);
    HeaderControl.Setup.ColorBackground(Theme.Color_DialogCaptionError);
    CaptionControl.Setup.ColorForeground(Theme.Color_DialogCaptionErrorText);
    this.WriteException(exception, 0);
    this.Setup.Button(LOC_Close, button: _ => DialogResult.Cancel());
  }

  private void WriteMessage(String message, Int32 indentLevel) {
    // Add margin - indent in X according to indentLevel
    String margin = indentLevel > 0 ? $"{indentLevel}x 0 0 0" : "0";
    this.Content.Add<uiText>(t => t.Setup.Layout_Flow(null, null, true, true).Text(message).Margin(margin));
  }

  private void WriteException(Exception ex, Int32 indentLevel) {
    // An AggregateException writes no line of its own; it writes each inner exception at its own
    // level.
    if (ex is AggregateException aggregateEx) {
      foreach (Exception innerException in aggregateEx.InnerExceptions) this.WriteException(innerException, indentLevel);   // do not increase indent - innerExceptions in AggregateException are not nested, just multiple
      return;
    }

    // A wrapping exception writes its message and then its inner one two levels deeper, so A
    // wrapping B wrapping C shows A at 0, B at 2x and C at 4x.
    if (ex.InnerException is not null) {
      this.WriteMessage(ex.Message, indentLevel);
      this.WriteException(ex.InnerException, indentLevel + 2);    // increase indent 
      return;
    }

    this.WriteMessage(ex.Message, indentLevel);
  }

  public static async Task Show(String message, String caption = null) {
    uiDialog_Error dialog = new uiDialog_Error(message, caption);
    await uiEngine.Root.ShowDialog(dialog);
  }

  public static async Task Show(Exception exception, String caption = null) {
    uiDialog_Error dialog = new uiDialog_Error(exception, caption);
    await uiEngine.Root.ShowDialog(dialog);
  }

}
