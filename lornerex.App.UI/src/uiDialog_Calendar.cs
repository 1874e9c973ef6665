using SkiaSharp;
using System;
using System.Globalization;
using System.Threading.Tasks;
using lornerex.App.Localization;

namespace lornerex.App.UI
{
  /// <summary>
  /// Kalendarovy dialog.
  /// 
  /// Parametr "withTime" rozhoduje, zda dialog zobrazi i radek pro zadani casu.
  /// Ve vysledku dialogu je vraceno vybrane datum s casem, resp. bez casu.
  /// 
  /// Vizual:
  ///   +------------------+
  ///   |      Caption     |
  ///   |      [mesic]     |
  ///   | << <  grid  >> > |  <- zmena roku/mesice
  ///   | Cas: HH : MM     |  <- jen kdyz withTime
  ///   | datum Dnes Zrusit OK |
  ///   +------------------+
  /// </summary>
  [dataComponent("Dialog_Calendar")]
  public class uiDialog_Calendar : uiDialog_Window
  {
    private static readonly bbLoc LOC_Caption = new("lornerex.App.UI.uiDialog_Calendar.caption", "Vyberte datum", bbLocalizationPriority.Normal, "kalendářový dialog - výchozí titulek");
    private static readonly bbLoc LOC_Time = new("lornerex.App.UI.uiDialog_Calendar.time", "Čas", bbLocalizationPriority.Normal, "kalendářový dialog - popisek řádku se zadáním času");
    private static readonly bbLoc LOC_Today = new("lornerex.App.UI.uiDialog_Calendar.today", "Dnes", bbLocalizationPriority.Normal, "kalendářový dialog - tlačítko skoku na dnešní den");
    private static readonly bbLoc LOC_Cancel = new("lornerex.App.UI.uiDialog_Calendar.cancel", "Zrušit", bbLocalizationPriority.Normal, "kalendářový dialog - tlačítko zrušení");
    private static readonly bbLoc LOC_Ok = new("lornerex.App.UI.uiDialog_Calendar.ok", "OK", bbLocalizationPriority.Normal, "kalendářový dialog - potvrzovací tlačítko");
    private uiCalendarGrid grid;
    private uiText monthLabel;
    private uiText selectedLabel;
    private uiInputNumber hoursCtrl;
    private uiInputNumber minutesCtrl;
    private bool withTime;
    /// <summary>
    /// Vybraná hodnota. Null pri uzavreni krizkem/Cancel.
    /// </summary>
    public DateTime? PickedValue { get; private set; }
    /// <summary>
    /// Konstruktor dialogu.
    /// </summary>
    /// <param name="initialValue">Počáteční hodnota. Null = nyní.</param>
    /// <param name="withTime">Zda zobrazit časovou část.</param>
    /// <param name="caption">Nadpis. Null = výchozí "Vyberte datum".</param>
    /// <param name="classes">Stylové třídy.</param>
    /// <param name="style">Styl.</param>
    private uiDialog_Calendar(DateTime? initialValue, bool withTime, string? caption, string? classes = null, uiStyle? style = null) : base(classes, style)
    {
      this.withTime = withTime;
      // A null initial value falls back to the current local date and time, so the time row starts
      // on the present hour and minute rather than midnight.
      DateTime initial = initialValue ?? DateTime.Now;
      Setup.Caption(caption ?? LOC_Caption);
      HeaderControl.Setup.ColorBackground(Theme.Color_DialogCaptionSelect);
      BuildHeader();
      BuildGrid(initial);
      if (withTime) BuildTimeRow(initial);
      BuildButtons();
      UpdateMonthLabel();
      UpdateDateLabel();
      Style.Apply(this, classes);
    }
    /// <summary>
    /// Sestavi header s nazvem aktualniho mesice.
    /// </summary>
    private void BuildHeader()
    {
      monthLabel = Content.Add<uiText>(t => t.Setup.Layout_Dock_Top(uiAlign.Center).Width_Content().Height_Content().FontSize("1.6f").FontBold().Text(""));
    }
    /// <summary>
    /// Sestavi navigacni tlacitka (<< < vlevo, >> > vpravo) a mrizku dnu mezi nimi.
    /// </summary>
    /// <param name="initial">Počáteční datum dialogu.</param>
    private void BuildGrid(DateTime initial)
    {
      uiObject navbar = Content.Add<uiObject>(o => o.Setup.Layout_Dock_Top(uiAlign.Center).Width_Content().Height_Content().Margin("0 0.25h 0 0.25h"));
      uiObject leftColumn = navbar.Add<uiObject>(o => o.Setup.Layout_Dock_Left(uiAlign.Start).Width_Content().Height_Content().Margin("0 0 0.5h 0"));
      leftColumn.Add<uiButton>(b => b.Setup.Layout_Dock_Top(uiAlign.Stretch).Caption("<<").OnClick(_ => ShiftYear(-1)));
      leftColumn.Add<uiButton>(b => b.Setup.Layout_Dock_Top(uiAlign.Stretch).Caption("<").Margin("0 0.25h 0 0").OnClick(_ => ShiftMonth(-1)));
      uiObject rightColumn = navbar.Add<uiObject>(o => o.Setup.Layout_Dock_Right(uiAlign.Start).Width_Content().Height_Content().Margin("0.5h 0 0 0"));
      rightColumn.Add<uiButton>(b => b.Setup.Layout_Dock_Top(uiAlign.Stretch).Caption(">>").OnClick(_ => ShiftYear(1)));
      rightColumn.Add<uiButton>(b => b.Setup.Layout_Dock_Top(uiAlign.Stretch).Caption(">").Margin("0 0.25h 0 0").OnClick(_ => ShiftMonth(1)));
      grid = navbar.Add<uiCalendarGrid>(g => g.Setup.Layout_Dock_Fill().Width("10h", null, null).Height("9h", null, null));
      // The selected day is set before SetMonth, so the grid opens on the month of the initial
      // value with that day already marked.
      grid.SelectedDay = initial.Date;
      grid.SetMonth(initial);
      // Picking a day may also move the displayed month, so both labels are refreshed instead of
      // only the date label.
      grid.OnDayPicked += (DateTime day) => { UpdateMonthLabel(); UpdateDateLabel(); };
    }
    /// <summary>
    /// Sestavi rádek času (jen pri withTime): "Čas [HH] h : [MM] m".
    /// </summary>
    /// <param name="initial">Počáteční hodnota času.</param>
    private void BuildTimeRow(DateTime initial)
    {
      uiObject row = Content.Add<uiObject>(o => o.Setup.Layout_Dock_Top(uiAlign.Center).Width_Content().Height_Content().Spacing("0.25x").Margin("0 0.5x 0 0"));
      row.Add<uiText>(t => t.Setup.Layout_Flow(null, uiAlign.Center).Width_Content().Height_Content().Text(LOC_Time).FontBold());
      hoursCtrl = row.Add<uiInputNumber>(c => c.Setup.Layout_Flow(null, uiAlign.Center).Height_Content().NumberType(uiNumericType.Integer).Range(0, 23).ZeroPadding(2).Value(initial.Hour).OnValueChanged(_ => UpdateDateLabel()));
      row.Add<uiText>(t => t.Setup.Layout_Flow(null, uiAlign.Center).Width_Content().Height_Content().Text("h :"));
      minutesCtrl = row.Add<uiInputNumber>(c => c.Setup.Layout_Flow(null, uiAlign.Center).Height_Content().NumberType(uiNumericType.Integer).Range(0, 59).ZeroPadding(2).Value(initial.Minute).OnValueChanged(_ => UpdateDateLabel()));
      row.Add<uiText>(t => t.Setup.Layout_Flow(null, uiAlign.Center).Width_Content().Height_Content().Text("m"));
    }
    /// <summary>
    /// Sestavi label s vybranym datem a tlačítka Dnes/Zrusit/OK do BottomMenu.
    /// </summary>
    private void BuildButtons()
    {
      selectedLabel = BottomMenu.Add<uiText>(t => t.Setup.Layout_Flow(uiAlign.Stretch, uiAlign.Center).Width_Content().Height_Content().FontBold().Text(""));
      // Dnes resets only the date. The hour and minute inputs keep their values, so a chosen time
      // survives the jump to today.
      Setup.Button(LOC_Today, null, _ => { DateTime today = DateTime.Today; grid.SelectedDay = today; grid.SetMonth(today); UpdateMonthLabel(); UpdateDateLabel(); });
      // PickedValue is cleared here too, so a cancelled dialog always returns null from Show.
      Setup.Button(LOC_Cancel, null, _ => { PickedValue = null; DialogResult.Cancel(); });
      Setup.Button(LOC_Ok, null, _ => 
      {
        // Date drops any time part carried by SelectedDay, so the hours and minutes added below
        // are counted from midnight.
        DateTime result = grid.SelectedDay.Date;
        if (withTime)
        {
          // An empty input counts as 0. Out-of-range input is clamped to the same bounds as the
          // control, so 25 becomes 23.
          int hours = ClampInt(hoursCtrl?.Value, 0, 23, 0);
          int minutes = ClampInt(minutesCtrl?.Value, 0, 59, 0);
          // Without withTime the result stays at midnight of the chosen day.
          result = result.AddHours(hours).AddMinutes(minutes);
        }
        PickedValue = result;
        DialogResult.Accept();
      });
    }
    /// <summary>
    /// Posune zobrazeny mesic o delta mesicu (kladne = dopred, zaporne = dozadu).
    /// </summary>
    /// <param name="delta">Posun v mesicech.</param>
    private void ShiftMonth(int delta)
    {
      // AddMonths clamps to the end of the month, so 31 January plus one month gives 28 or 29
      // February. Only the displayed month changes here; the selected day stays as it was.
      grid.SetMonth(grid.DisplayedMonth.AddMonths(delta));
      UpdateMonthLabel();
    }
    /// <summary>
    /// Posune zobrazeny mesic o delta let (kladne = dopred, zaporne = dozadu).
    /// </summary>
    /// <param name="delta">Posun v letech.</param>
    private void ShiftYear(int delta)
    {
      // Shifting by years also clamps, so 29 February 2024 plus one year gives 28 February 2025.
      grid.SetMonth(grid.DisplayedMonth.AddYears(delta));
      UpdateMonthLabel();
    }

    /// <summary>
    /// Aktualizuje label s nazvem aktualniho mesice v headeru.
    /// </summary>
    private void UpdateMonthLabel()
    {
      string name = CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(grid.DisplayedMonth.Month);
      // Some cultures return month names in lower case, so the first letter is capitalised. The
      // empty check guards against name[0] failing on an empty name.
      if (name.Length > 0) name = char.ToUpper(name[0]) + name.Substring(1);
      // The month number is shown next to the name. In the Czech culture this reads as "Leden (1)
      // 2025".
      monthLabel.Text = $"{name} ({grid.DisplayedMonth.Month}) {grid.DisplayedMonth.Year}";
    }
    /// <summary>
    /// Aktualizuje label se souhrnem vybraneho data + casu v dolnim menu.
    /// </summary>
    private void UpdateDateLabel()
    {
      DateTime sel = grid.SelectedDay;
      CultureInfo culture = CultureInfo.CurrentCulture;
      // GetMonthName vraci nominativ - v datu je potreba genitiv (3. ledna).
      // Pokud je DateTimeFormat.MonthGenitiveNames dostupne, pouzijeme ho.
      string monthName;
      string[]? genitive = culture.DateTimeFormat.MonthGenitiveNames;
      // The lookup also needs at least 12 entries and a non-empty name for the month. Cultures
      // that do not fill the genitive form fall back to the nominative name.
      if (genitive != null && genitive.Length >= 12 && !string.IsNullOrEmpty(genitive[sel.Month - 1]))
        monthName = genitive[sel.Month - 1];
      else
        monthName = culture.DateTimeFormat.GetMonthName(sel.Month);
      string text = $"{sel.Day}. {monthName} ({sel.Month}) {sel.Year}";
      // The null checks cover calls made before BuildTimeRow has created the inputs. Without
      // withTime the inputs are never created.
      if (withTime && hoursCtrl != null && minutesCtrl != null)
      {
        int hh = ClampInt(hoursCtrl.Value, 0, 23, 0);
        int mm = ClampInt(minutesCtrl.Value, 0, 59, 0);
        // Minutes are padded to two digits, so 9 h and 5 min shows as "09:05".
        text += $" — {hh:00}:{mm:00}";
      }
      selectedLabel.Text = text;
    }
    /// <summary>
    /// Bezpečná konverze uiInputNumber.Value (null pri jeho prazdnote) na cele cislo s orezanim do mezi.
    /// </summary>
    /// <param name="v">Hodnota z uiInputNumber.</param>
    /// <param name="min">Minimum.</param>
    /// <param name="max">Maximum.</param>
    /// <param name="fallback">Náhradní hodnota pro null.</param>
    private static int ClampInt(decimal? v, int min, int max, int fallback)
    {
      if (v == null) return fallback;
      // The cast truncates toward zero, so 7.9 becomes 7. This runs before clamping, so the bounds
      // apply to the whole number.
      int i = (int)v.Value;
      if (i < min) i = min;
      if (i > max) i = max;
      return i;
    }
    /// <summary>
    /// Modální zobrazení dialogu. Vrátí vybranou hodnotu, nebo null při uzavření/Cancel.
    /// </summary>
    /// <param name="initialValue">Počáteční hodnota. Null = nyní.</param>
    /// <param name="withTime">Zda vracet jen datum, nebo datum + čas.</param>
    /// <param name="caption">Nadpis. Null = výchozí.</param>
    /// <returns>Vybraná hodnota nebo null.</returns>
    public static async Task<DateTime?> Show(DateTime? initialValue = null, bool withTime = false, string? caption = null)
    {
      uiDialog_Calendar dialog = new(initialValue, withTime, caption);
      // Show returns only after the dialog closes. PickedValue is then null unless OK was pressed.
      await uiEngine.Root.ShowDialog(dialog);
      return dialog.PickedValue;
    }
  }
}
