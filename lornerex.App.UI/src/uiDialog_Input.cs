using lornerex.App.Localization;
using lornerex.UI;

namespace lornerex.App.UI;

/// <summary> Univerzální dialog pro zadání jednoho textového/hesla/víceřádkového údaje. </summary>
[dataComponent(typeName : "Dialog_Input", description : "Dialog dotazující se na zadání jedné hodnoty.")]
public class uiDialog_Input : uiDialog_Window {
  private static readonly bbLoc LOC_Caption = new bbLoc("lornerex.App.UI.uiDialog_Input.caption", "Zadejte hodnotu", bbLocalizationPriority.Low, "titulek dialogu na zadání jedné hodnoty");
  private static readonly bbLoc LOC_Ok      = new bbLoc("lornerex.App.UI.uiDialog_Input.ok", "OK", bbLocalizationPriority.Low, "tlačítko potvrzení dialogu na zadání hodnoty");
  private static readonly bbLoc LOC_Cancel  = new bbLoc("lornerex.App.UI.uiDialog_Input.cancel", "Zrušit", bbLocalizationPriority.Low, "tlačítko zrušení dialogu na zadání hodnoty");

  /// <summary> Výchozí šířka dialogu (univerzální šířka vstupních dialogů). </summary>
  public const String DefaultWidth = "56x";
  /// <summary> Rozšířená šířka dialogu pro víceřádkové zadání (náhled textu). </summary>
  public const String MultilineWidth = "90x";

  public uiDialog_Input(
    String    prompt,
    String    value  = "",
    Boolean   password = false,
    String    caption  = null,
    Boolean   multiline = false,
    String    classes  = null,
    uiStyle   style = null ) : base(classes, style)
  {
    // An explicit caption wins; otherwise a non-blank prompt becomes the caption, and only then
    // the generic text. The prompt is shown nowhere else.
    this.Setup.Caption(caption ?? (!String.IsNullOrWhiteSpace(prompt) ? prompt : LOC_Caption));
    // Multiline uses the wider width so the text preview has room.
    this.WindowControl.Setup.Width(multiline ? uiDialog_Input.MultilineWidth : uiDialog_Input.DefaultWidth);

    this.InputControl = this.Content.Add<uiInputText>(sc => {
      sc.Setup.Layout_Flow(null, null, true, true).Width_Fit()
        .Height_Content()
        .Password(password)
       .Value(value);
      if (multiline) {
        sc.Setup.Multiline(true);
        // Starting height of the multiline box, so several lines are visible at once.
        sc.TextInput.Setup.Height_Content(ParseValue("5h"));  // výchozí výška - náhled textu
      } else {
        // Enter accepts only single-line input; in multiline it must stay free to insert a new
        // line.
        sc.TextInput.OnEnter += _ => this.DialogResult.Accept();
      }
      // Escape cancels in both modes.
      sc.TextInput.OnEscape += _ => this.DialogResult.Cancel();
    });

    this.Setup.Button(LOC_Cancel, button: _ => this.DialogResult.Cancel())
              .Button(LOC_Ok, button: _ => this.DialogResult.Accept());
    
    // Apply custom style
    this.Style.Apply<uiDialog_Input>(this, classes);
  }

  /// <summary> Editační control s textem pro zadání. </summary>
  public uiInputText InputControl { get; private set; }

  /// <summary> Zadaný text. </summary>
  public String Value => this.InputControl.TextInput?.Text ?? "";

  /// <summary>
  /// Focus is set after base initialization, when the text input already exists.
  /// </summary>
  public override void Initialize() {
    base.Initialize();
    // focus into text input after initialization
    this.InputControl.TextInput.IsFocused = true;
  }

  /// <summary>
  /// Zobrazí jednoduchý dialog na zadání textové hodnoty nebo hesla.
  /// </summary>
  /// <param name="prompt">Název parametru nebo prompt pro uživatele.</param>
  /// <param name="value">(volitelný) Implicitní hodnota parametru</param>
  /// <param name="password">(volitelně) Příznak, zda je dialog pro zadání hesla.</param>
  /// <param name="caption">(volitelný) Titulek dialogu</param>
  public static async Task<String> Show(
    String  prompt,
    String  value      = "",
    Boolean password   = false,
    String  caption    = null) {
      uiDialog_Input dialog = new uiDialog_Input(prompt, value, password, caption);
      // Cancel gives null, while accepted empty input gives "", so callers can tell the two apart.
      return await uiEngine.Root.ShowDialog(dialog) ? dialog.Value : null;
  }

  /// <summary> Zobrazí dialog na zadání hesla. </summary>
  /// <inheritdoc cref="Show"/>
  public static Task<String> ShowPassword(
    String  prompt,
    String  caption    = null) {
      // Always starts with an empty value and is single-line.
      return uiDialog_Input.Show(prompt, "", true, caption);
  }

  /// <summary> Zobrazí víceřádkový dialog na zadání textu. </summary>
  /// <param name="prompt">Popisek nad polem s textem.</param>
  /// <param name="value">(volitelný) Implicitní text</param>
  /// <param name="caption">(volitelný) Titulek dialogu</param>
  /// <returns>Zadaný text, nebo null při zrušení.</returns>
  public static async Task<String> ShowMultiline(
    String  prompt,
    String  value      = "",
    String  caption    = null) {
      uiDialog_Input dialog = new uiDialog_Input(prompt, value, password: false, caption, multiline: true);
      return await uiEngine.Root.ShowDialog(dialog) ? dialog.Value : null;
  }
}
