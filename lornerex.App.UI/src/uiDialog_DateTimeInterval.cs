/*
 * Lets the user type a time interval as two text fields read as wall-clock time in a chosen zone,
 * and returns it converted to UTC. The private constructor resolves the zone, builds the rows
 * (inputs, presets, zone label, dialog buttons) and then prefills both fields. The static Show and
 * ShowWithClear open the dialog on the root and read Result and Cleared after it closes. All
 * editing works on zone-local text: ParseValue and FormatValue move between text and DateTime, the
 * preset, shift and calendar buttons rewrite the fields, and only OnOk converts to UTC through
 * ToUtc.
 */
using System.Globalization;
using lornerex.App.Localization;
using lornerex.UI;

namespace lornerex.App.UI;

/// <summary>
/// Dialog se dvěma zadávacími poli pro časový interval ve zvolené zóně a předvolbami pro poslední ukončené
/// kalendářní období. Na OK vrací interval konvertovaný do UTC. Na "Bez omezení" při <c>allowClear</c> vrací příznak vyčištění.
/// <para>
/// Zobrazované/vstupní hodnoty jsou časy v uvedeném časovém pásmu (výchozí = časové pásmo instance); tato třída je
/// konvertuje do UTC bez ohledu na zónu procesu.
/// </para>
/// <para>
/// Vstup se zadává jako prostý text: <c>1.7.2026 6:00</c> / <c>14.11.2025</c> /
/// <c>2025-11-14 13:00:00</c>. Chybí-li u zápisu <c>D.M</c> rok, dosadí se aktuální rok.
/// </para>
/// </summary>
public class uiDialog_DateTimeInterval : uiDialog_Window {

  /// <summary>
  /// Conversion zone, fixed once the constructor ends; ToUtc and ToDisplay both convert through it.
  /// </summary>
  private readonly TimeZoneInfo zone;
  private readonly Boolean allowClear;
  private readonly Boolean withTime;
  /// <summary>
  /// Assigned inside BuildInputs, so they are null until that call; the constructor prefills them
  /// only after it.
  /// </summary>
  private uiControlText inputFrom;
  private uiControlText inputTo;

  /// <summary>
  /// Set only by OnOk, with From not later than To after the swap there; stays null after Cancel,
  /// after Bez omezení and while the dialog is open.
  /// </summary>
  public (DateTime From, DateTime To)?   Result  { get; private set; }   //!< UTC
  public Boolean                         Cleared { get; private set; }   //!< uživatel zvolil "Bez omezení"

  private static readonly bbLoc LOC_Caption       = new bbLoc("ab568f32-87cf-4000-bc56-605e7acd2289", "Období", bbLocalizationPriority.Low, "dialog zadání časového intervalu - titulek");
  private static readonly bbLoc LOC_From          = new bbLoc("19d94ad6-9e0c-404d-9d5b-7feb953804b1", "Od", bbLocalizationPriority.Low, "dialog intervalu - popisek pole se začátkem období");
  private static readonly bbLoc LOC_To            = new bbLoc("c053e089-4e38-4305-a1b7-616f1bb8d4a6", "Do", bbLocalizationPriority.Low, "dialog intervalu - popisek pole s koncem období (první den, který už nepatří do intervalu)");
  private static readonly bbLoc LOC_ZoneLabel     = new bbLoc("ce19448e-5d9a-4820-8eb9-0f353aae5d0a", "Časy v pásmu", bbLocalizationPriority.Low, "dialog intervalu - popisek s časovým pásmem, ve kterém se zadané časy vykládají");
  private static readonly bbLoc LOC_LastMonth     = new bbLoc("269081be-9333-4134-9552-34735c0928e4", "měsíc", bbLocalizationPriority.Low, "dialog intervalu - tlačítko předvolby: poslední ukončený kalendářní měsíc");
  private static readonly bbLoc LOC_LastQuarter   = new bbLoc("4310544b-badb-4f3e-aa81-cdff767611e2", "kvartál", bbLocalizationPriority.Low, "dialog intervalu - tlačítko předvolby: poslední ukončený kalendářní kvartál");
  private static readonly bbLoc LOC_LastHalf      = new bbLoc("f77bcb01-0731-475b-9101-61ded686b475", "pololetí", bbLocalizationPriority.Low, "dialog intervalu - tlačítko předvolby: poslední ukončené kalendářní pololetí");
  private static readonly bbLoc LOC_LastYear      = new bbLoc("2b0dd828-3785-404f-aef0-df1ebc39051a", "rok", bbLocalizationPriority.Low, "dialog intervalu - tlačítko předvolby: poslední ukončený kalendářní rok");
  private static readonly bbLoc LOC_OK            = new bbLoc("e700f398-d232-4bf7-a958-8c3740420ccc", "OK", bbLocalizationPriority.Low, "dialog intervalu - potvrzovací tlačítko");
  private static readonly bbLoc LOC_Cancel        = new bbLoc("96501ec7-cce6-4db8-9e4a-38b86a17f07b", "Zrušit", bbLocalizationPriority.Low, "dialog intervalu - tlačítko zrušení");
  private static readonly bbLoc LOC_Invalid       = new bbLoc("be9e6bb8-e8b3-499c-b7f8-668d780ad486", "Neplatné datum", bbLocalizationPriority.Low, "dialog intervalu - chybová hláška při nesrozumitelném zadání data");
  private static readonly bbLoc LOC_NoLimit       = new bbLoc("6f3a8c1d-92e4-4b57-a80e-5d1c47f9b2ea", "Bez omezení", bbLocalizationPriority.Low, "dialog intervalu - tlačítko zrušení omezení období (celý rozsah dat)");

  /// <summary>
  /// Exact patterns tried by ParseValue with the invariant culture: the dotted forms accept a
  /// one-digit day, month and hour (1.7.2026 6:00), while the ISO forms need two digits (2025-11-14
  /// 13:00).
  /// </summary>
  private static readonly String[] Formats = { "d.M.yyyy H:mm:ss", "d.M.yyyy H:mm", "d.M.yyyy",
                                               "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd" };

  private uiDialog_DateTimeInterval(DateTime? beginUtc, DateTime? endUtc, String timeZoneId, Boolean allowClear = false, Boolean withTime = false, String classes = null, uiStyle style = null) : base(classes, style) {

    this.allowClear = allowClear;
    this.withTime = withTime;
    // Default zone is the instance zone once the app is initialized, otherwise the machine's local
    // zone; an unknown timeZoneId keeps this default because the lookup exception is swallowed.
    zone = bbApp.IsInitialized ? bbApp.Loc.TimeZone : TimeZoneInfo.Local;
    if (!String.IsNullOrEmpty(timeZoneId)) {
      try { zone = TimeZoneInfo.FindSystemTimeZoneById(timeZoneId); } catch { /* neznámá zóna → zóna instance */ }
    }
    Setup.Caption(LOC_Caption);
    HeaderControl.Setup.ColorBackground(Theme.Color_DialogCaptionSelect);
    // BuildInputs must run before the prefill below, since it creates inputFrom and inputTo.
    BuildInputs();
    BuildPresets();
    BuildZoneInfo();
    BuildButtons();

    // The default interval ends at tomorrow's midnight so that today is included: on 14.11.2025
    // the fields show 15.10.2025 and 15.11.2025. Given UTC bounds are shown in the zone instead.
    DateTime today = DateTime.Today.AddDays(1);
    inputFrom.Value = FormatValue(beginUtc.HasValue ? ToDisplay(beginUtc.Value) : today.AddMonths(-1));
    inputTo.Value = FormatValue(endUtc.HasValue ? ToDisplay(endUtc.Value) : today);

    Style.Apply<uiDialog_DateTimeInterval>(this, classes);
  }

  private void BuildInputs() {
    Content.Add<uiObject>(row => {
        row.Setup.Layout_Dock_Top(uiAlign.Stretch).Width("26x").Height_Content().Margin("0 0 0 0.5h");
        inputFrom = row.Add<uiControlText>(c => {
            c.Setup.Layout_Dock_Fill().Height_Content().Caption(LOC_From).CaptionPosition(uiControlCaptionPosition.Left).Hint("1.7.2026 6:00");
          });
        row.Add<uiButton>(b => {
            // Opens the calendar for this row's own field; PickFromCalendar writes back only when
            // a date was picked.
            b.Setup.Layout_Dock_Right(uiAlign.Center).Caption("...").Margin("0.25h 0 0 0").OnClick(async (_) => {
                await PickFromCalendar(inputFrom);
              });
          });
      });
    Content.Add<uiObject>(row => {
        row.Setup.Layout_Dock_Top(uiAlign.Stretch).Width("26x").Height_Content().Margin("0 0 0 0.5h");
        inputTo = row.Add<uiControlText>(c => {
            c.Setup.Layout_Dock_Fill().Height_Content().Caption(LOC_To).CaptionPosition(uiControlCaptionPosition.Left).Hint("1.8.2026");
          });
        row.Add<uiButton>(b => {
            b.Setup.Layout_Dock_Right(uiAlign.Center).Caption("...").Margin("0.25h 0 0 0").OnClick(async (_) => {
                await PickFromCalendar(inputTo);
              });
          });
      });
  }

  private void BuildZoneInfo() {
    Content.Add<uiText>(txt => {
        // Names the zone in which the typed times are read, using the zone's display name.
        txt.Setup.Layout_Dock_Top(uiAlign.Stretch).Width_Content().Height_Content().Text($"{LOC_ZoneLabel}: {bbTimeZones.GetDisplayName(zone.Id, null)}")
           .FontSize("0.85f").ColorForeground(Theme.Color_Hint).Margin("0 0.5h 0 0");
      });
  }

  private void BuildPresets() {
    Content.Add<uiObject>(row => {
        row.Setup.Layout_Dock_Top(uiAlign.Center).Width_Content().Height_Content().Spacing("0.25h").Margin("0 0.5h 0 0");
        // Row order: shift back, four presets of 1, 3, 6 and 12 months, then shift forward.
        ShiftButton(row, "<<", -1);
        PresetButton(row, LOC_LastMonth, 1);
        PresetButton(row, LOC_LastQuarter, 3);
        PresetButton(row, LOC_LastHalf, 6);
        PresetButton(row, LOC_LastYear, 12);
        ShiftButton(row, ">>", 1);
      });
  }

  /// <summary> Posune zadaný interval o jeho šířku dozadu/dopředu; kalendářní měsíce zůstanou celistvé. </summary>
  private void ShiftButton(uiObject row, String caption, Int32 direction) {
    row.Add<uiButton>(b => {
        b.Setup.Layout_Flow().Caption(caption).OnClick((_) => {
            ShiftInterval(direction);
          });
      });
  }

  /// <summary>
  /// Works on the field texts, so an unparseable field or an empty or reversed interval makes the
  /// click do nothing.
  /// </summary>
  private void ShiftInterval(Int32 direction) {
    DateTime? from = ParseValue(inputFrom.Value);
    DateTime? to = ParseValue(inputTo.Value);
    if (from == null || to == null || to.Value <= from.Value) return;
    DateTime begin = from.Value;
    DateTime end = to.Value;
    // Only when both ends sit at midnight on the first of a month is the width counted in months,
    // so months of unequal length stay whole: 1.7.2025–1.10.2025 gives 3 months, and one step back
    // gives 1.4.2025–1.7.2025.
    if (begin.Day == 1 && begin.TimeOfDay == TimeSpan.Zero && end.Day == 1 && end.TimeOfDay == TimeSpan.Zero) {
      // kalendářní období → posun o celistvé měsíce
      Int32 months = (end.Year - begin.Year) * 12 + (end.Month - begin.Month);
      begin = begin.AddMonths(direction * months);
      end = end.AddMonths(direction * months);
    } else {
      // Any other interval moves by its exact length: 10.3. 6:00–12.3. 6:00 is two days wide, and
      // one step forward gives 12.3. 6:00–14.3. 6:00.
      TimeSpan width = end - begin;
      begin = direction > 0 ? begin.Add(width) : begin.Subtract(width);
      end = direction > 0 ? end.Add(width) : end.Subtract(width);
    }
    inputFrom.Value = FormatValue(begin);
    inputTo.Value = FormatValue(end);
  }

  /// <summary>
  /// Poslední ukončené kalendářní období délky <paramref name="months"/> měsíců (měsíc/kvartál/pololetí/rok).
  /// Pozn.: 'kvartál'/'pololetí' jsou kalendářní, ne fiskální bloky.
  /// </summary>
  private void PresetButton(uiObject row, bbLoc caption, Int32 months) {
    row.Add<uiButton>(b => {
        b.Setup.Layout_Flow().Caption(caption).OnClick((_) => {
            DateTime today = DateTime.Today;
            // Integer division rounds the current month down to the start of its block, and that
            // start becomes the end of the interval: on 14.11.2025, months 3 gives (11-1)/3*3+1 =
            // 10, so 1.7.2025–1.10.2025; months 6 gives 7, so 1.1.2025–1.7.2025; months 12 gives
            // 1.1.2024–1.1.2025.
            Int32 monthStart = (today.Month - 1) / months * months + 1;
            DateTime end = new DateTime(today.Year, monthStart, 1);
            DateTime begin = end.AddMonths(-months);
            inputFrom.Value = FormatValue(begin);
            inputTo.Value = FormatValue(end);
          });
      });
  }

  private void BuildButtons() {
    // Bez omezení exists only for ShowWithClear; it closes with Accept but leaves Result null and
    // sets Cleared, which callers read instead.
    if (allowClear) Setup.Button(LOC_NoLimit, button: _ => { Result = null; Cleared = true; DialogResult.Accept(); });
    Setup.Button(LOC_Cancel, button: _ => { Result = null; DialogResult.Cancel(); })
         .Button(LOC_OK, button: async _ => await OnOk());
  }

  private async Task PickFromCalendar(uiControlText input) {
    // The calendar starts at the field's parsed value, or at none if the text does not parse.
    // Without withTime the picked time is cut to midnight, so FormatValue writes a date only. A
    // cancelled pick leaves the field unchanged.
    DateTime? value = await uiDialog_Calendar.Show(ParseValue(input.Value), withTime: withTime);
    if (value != null) input.Value = FormatValue(withTime ? value.Value : value.Value.Date);
  }

  private async Task OnOk() {
    DateTime? from = ParseValue(inputFrom.Value);
    // Each field is checked in turn: text that does not parse, or a wall-clock time skipped by a
    // daylight-saving change in the zone, shows a message and returns with the dialog still open.
    // The skipped-time check also keeps ConvertTimeToUtc in ToUtc from throwing.
    if (from == null || zone.IsInvalidTime(from.Value)) { await uiDialog_Message.Show(this, $"{LOC_Invalid}: '{inputFrom.Value}'"); return; }
    DateTime? to = ParseValue(inputTo.Value);
    if (to == null || zone.IsInvalidTime(to.Value)) { await uiDialog_Message.Show(this, $"{LOC_Invalid}: '{inputTo.Value}'"); return; }
    // Reversed bounds are swapped rather than rejected; equal bounds pass unchanged.
    if (to.Value < from.Value) (from, to) = (to, from);
    Result = (ToUtc(from.Value), ToUtc(to.Value));
    DialogResult.Accept();
  }

  private static DateTime? ParseValue(String text) {
    if (String.IsNullOrWhiteSpace(text)) return null;
    String value = text.Trim();
    // Only the part before the first space is split on dots, after a trailing dot is dropped, so
    // both 14.11 and 14.11. give two parts. Any dash marks the ISO form and leaves the text as
    // typed.
    String[] dateParts = value.Split(' ')[0].TrimEnd('.').Split('.');
    if (dateParts.Length == 2 && !value.Contains('-')) {
      // čeština: D.M chybějící rok → aktuální
      String time = value.Contains(' ') ? value.Substring(value.IndexOf(' ')) : "";
      value = $"{dateParts[0]}.{dateParts[1]}.{DateTime.Today.Year}{time}";
    }
    // Text that matches no pattern yields null; parsed values carry no zone and are read by
    // callers as wall-clock time in zone.
    return DateTime.TryParseExact(value, Formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime result) ? result : null;
  }

  /// <summary>
  /// Midnight is shown as a date alone and other times as H:mm with the seconds dropped, so
  /// 14.11.2025 13:00:45 is written back as 14.11.2025 13:00. Both forms appear in Formats and
  /// parse again.
  /// </summary>
  private static String FormatValue(DateTime value) =>
    value.TimeOfDay == TimeSpan.Zero ? value.ToString("d.M.yyyy", CultureInfo.InvariantCulture)
                                     : value.ToString("d.M.yyyy H:mm", CultureInfo.InvariantCulture);

  /// <summary>
  /// The kind is reset to Unspecified so the value is read as wall-clock time in zone; an ambiguous
  /// time around a fall-back change resolves as the zone's standard time.
  /// </summary>
  private DateTime ToUtc(DateTime value) => TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(value, DateTimeKind.Unspecified), zone);
  /// <summary>
  /// The kind is forced to Utc so the stored value is read as UTC, whatever kind the caller passed.
  /// </summary>
  private DateTime ToDisplay(DateTime utc) => TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utc, DateTimeKind.Utc), zone);

  /// <summary> Zobrazí dialog zadávání intervalu. From/To v UTC (null = zrušeno). </summary>
  /// <param name="beginUtc">Počáteční hodnota intervalu v UTC (null = měsíc před koncem výchozího intervalu). </param>
  /// <param name="endUtc">Koncová hodnota intervalu v UTC (null = zítřejší den, tj. včetně dneška). </param>
  /// <param name="timeZoneId">Převodní časové pásmo (null = časové pásmo instance)</param>
  /// <param name="withTime">Povolit zadávání i času</param>
  public static async Task<(DateTime From, DateTime To)?> Show(DateTime? beginUtc = null, DateTime? endUtc = null, String timeZoneId = null, Boolean withTime = false) {
    // This dialog has no Bez omezení button, so a null result here means the dialog was cancelled.
    var dialog = new uiDialog_DateTimeInterval(beginUtc, endUtc, timeZoneId, withTime: withTime);
    await uiEngine.Root.ShowDialog(dialog);
    return dialog.Result;
  }

  /// <inheritdoc cref="Show(DateTime?, DateTime?, String, Boolean)" /> + příznak, že uživatel zvolil "Bez omezení".
  public static async Task<(Boolean Cleared, (DateTime From, DateTime To)? Result)> ShowWithClear(DateTime? beginUtc = null, DateTime? endUtc = null, String timeZoneId = null, Boolean withTime = false) {
    var dialog = new uiDialog_DateTimeInterval(beginUtc, endUtc, timeZoneId, allowClear: true, withTime: withTime);
    await uiEngine.Root.ShowDialog(dialog);
    // Cleared true with a null Result means Bez omezení was chosen; false with a null Result means
    // Cancel.
    return (dialog.Cleared, dialog.Result);
  }

}
