/*
 * Shows a modal dialog with two decimal inputs for a lower and an upper bound, and turns the
 * user's choice into a nullable pair. The constructor builds the row of inputs and three buttons.
 * The static Show creates the dialog, awaits the root's ShowDialog and then reads the inputs. The
 * cleared flag is set only by the no-limit button before it accepts, which lets Show tell "no
 * limit" apart from an ordinary OK, since both close the dialog as accepted.
 */
namespace lornerex.App.UI
{
  using System.Threading.Tasks;
  using lornerex.App.Localization;

  public class uiDialog_NumberRange: uiDialog_Window
  {
    // localizable constants
    static readonly bbLoc LOC_From = new bbLoc("lornerex.App.UI.uiDialog_NumberRange.from", "Od", priority: bbLocalizationPriority.Override, notes: "dialog číselného rozsahu - hint pole s dolní mezí");
    static readonly bbLoc LOC_To = new bbLoc("lornerex.App.UI.uiDialog_NumberRange.to", "Do", priority: bbLocalizationPriority.Override, notes: "dialog číselného rozsahu - hint pole s horní mezí");
    static readonly bbLoc LOC_NoLimit = new bbLoc("lornerex.App.UI.uiDialog_NumberRange.noLimit", "Bez omezení", priority: bbLocalizationPriority.Override, notes: "dialog číselného rozsahu - tlačítko zrušení omezení");
    static readonly bbLoc LOC_Cancel = new bbLoc("lornerex.App.UI.uiDialog_NumberRange.cancel", "Zrušit", priority: bbLocalizationPriority.Override, notes: "dialog číselného rozsahu - tlačítko zrušení");
    static readonly bbLoc LOC_Ok = new bbLoc("lornerex.App.UI.uiDialog_NumberRange.ok", "OK", priority: bbLocalizationPriority.Override, notes: "dialog číselného rozsahu - potvrzovací tlačítko");

    uiInputNumber inputFrom;
    uiInputNumber inputTo;
    bool cleared;

    /* vstup: mez od/do - null = bez meze */
    public uiDialog_NumberRange (string caption, double? from= null, double? to= null, string? classes= null, uiStyle? style= null): base(classes, style)
    {
      Setup.Caption(caption);
      HeaderControl.Setup.ColorBackground(SkiaSharp.SKColors.White);
      HeaderLine.Setup.Color(Theme.Color_Line);

      Content.Add<uiObject>(row =>
      {
        row.Setup.Layout_Dock_Top(uiAlign.Stretch).Width_Content().Height_Content().Spacing("0.25h");
        inputFrom= row.Add<uiInputNumber>(ni =>
        {
          ni.Setup.Layout_Flow(null, uiAlign.Center).Width("25x").Height_Content().NumberType(uiNumericType.Decimal).Hint(LOC_From);
          ni.MinusButton.IsVisible= false;
          ni.PlusButton.IsVisible= false;
          // A null bound leaves the input unset. A given bound is cast from double to decimal, and
          // a double outside the decimal range makes that cast throw.
          if (from.HasValue) ni.Value= (decimal)from.Value;
        });
        row.Add<uiText>(t => t.Setup.Layout_Flow(null, uiAlign.Center).Width_Content().Height_Content().Text("–"));
        inputTo= row.Add<uiInputNumber>(ni =>
        {
          ni.Setup.Layout_Flow(null, uiAlign.Center).Width("25x").Height_Content().NumberType(uiNumericType.Decimal).Hint(LOC_To);
          ni.MinusButton.IsVisible= false;
          ni.PlusButton.IsVisible= false;
          if (to.HasValue) ni.Value= (decimal)to.Value;
        });
      });

      // No limit sets cleared before accepting, so Show returns (null, null) whatever the inputs
      // hold. Cancel and OK both leave cleared false.
      Setup.Button(LOC_NoLimit, onClick: _ => { cleared= true; DialogResult.Accept(); })
           .Button(LOC_Cancel, onClick: _ => DialogResult.Cancel())
           .Button(LOC_Ok, onClick: _ => DialogResult.Accept());
      Style.Apply<uiDialog_NumberRange>(this, classes);
    }

    /* vrací null při zrušení, (null, null) při "bez omezení", jinak konkrétní rozsah */
    /// <summary>Zobrazí dialog rozsahu a vrátí zadanou dvojici (mez může být null = bez meze), nebo null při zrušení.</summary>
    public static async Task<(double? from, double? to)?> Show(string caption, double? from= null, double? to= null)
    {
      uiDialog_NumberRange dlg= new uiDialog_NumberRange(caption, from, to);
      // ShowDialog yields false on cancel, so Show returns null without reading the inputs.
      if (!await uiEngine.Root.ShowDialog(dlg)) return null;
      if (dlg.cleared) return (null, null);
      // The pair is returned as entered, and the order of the two bounds is not enforced here:
      // entering 10 and 5 gives (10, 5).
      return ((double?)dlg.inputFrom.Value, (double?)dlg.inputTo.Value);
    }
  }
}
