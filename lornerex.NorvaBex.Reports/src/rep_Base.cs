/*
 * Keeps a report's parameters as name/value strings and turns them into typed values, a culture
 * and a time zone; also writes the shared rows, headers and footers. BuildToReporter stores API,
 * token and parameters, points the font cache at a new Reporter, fills the company name, calls
 * PrepareSectionAsync then Build, and ends each document's open item. The stream Build wraps it
 * and prints PDF. In the viewer, clicks on active rows reach OnItemClick; the base handler asks
 * the UI, stores the answer with SetParam and returns Rebuild, so the next build reads it.
 */
using System.Globalization;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.ReporterEngine;
using lornerex.NorvaBex.API.Interface;
using SkiaSharp;

namespace lornerex.NorvaBex.Reports;

/// <summary>
/// Base of every report: parameters, API access, fonts, formatting and the shared header, footer
/// and parameter rows. A report fills a Reporter in Build; the API entry prints it to PDF.
/// </summary>
public abstract partial class rep_Base : API_REPORT_INTERFACE
{
    public enum DateTimeFmt { DateTime, Full, TwoLines, YMD, YMDHM }

    /// <summary>
    /// PerDocument has the same value as Separate, so comparisons and switches treat the two alike.
    /// </summary>
    public enum DriversLayout { Together, Separate, PerDocument = Separate }

    public const string PRM_TIME_ZONE = "TIME_ZONE";
    public const string PRM_LANGUAGE = "LANGUAGE";
    public const string PRM_DRIVERS = "DRIVERS";
    public const string PRM_UTC_TIME_BEGIN = "UTC_TIME_BEGIN";
    public const string PRM_UTC_TIME_END = "UTC_TIME_END";
    public const string PRM_UTC_TIME_INTERVAL = "UTC_TIME_INTERVAL";
    /// <summary>
    /// These aliases hold the same text as the names they copy, so a lookup under either name finds
    /// the same parameter.
    /// </summary>
    public const string PRM_INTERVAL = PRM_UTC_TIME_INTERVAL;
    public const string PRM_DRIVERS_LAYOUT = "DRIVERS_LAYOUT";
    public const string PRM_HEADER = "HEADER";
    public const string PRM_NEW_PAGE = "NEW_PAGE";
    public const string PRM_NIGHT_BEGIN = "NIGHT_BEGIN";
    public const string PRM_NIGHT_END = "NIGHT_END";
    public const string PRM_TABLE = "TABLE";
    public const string PRM_TABLE_TITLE = "TABLE_TITLE";
    public const string PRM_COMPANY_NAME = "COMPANY_NAME";
    public const string PRM_COMPANY_ADDRESS = "COMPANY_ADDRESS";
    public const string PRM_VEHICLES = "VEHICLES";
    public const string PRM_DRIVER_GROUPS = "DRIVER_GROUPS";
    public const string PRM_VEHICLE_GROUPS = "VEHICLE_GROUPS";
    public const string PRM_INCLUDE_INACTIVE = "INCLUDE_INACTIVE";
    public const string PRM_DRIVERS_SEPARATE = "DRIVERS_SEPARATE";
    public const string PRM_SHOW_COMMENTS = "SHOW_COMMENTS";
    public const string PRM_DOCUMENT_LAYOUT = "DOCUMENT_LAYOUT";
    public const string PRM_FROM_DATE = PRM_UTC_TIME_BEGIN;
    public const string PRM_TO_DATE = PRM_UTC_TIME_END;
    public const string PRM_TIME_BEGIN = PRM_UTC_TIME_BEGIN;
    public const string PRM_TIME_END = PRM_UTC_TIME_END;

    /// <summary>Separators and prefixes of the keys the reports build for their rows and clicks.</summary>
    public const string PRM_SEP = ";";
    public const string PRM_KEY_SEP = "|";
    public const string PRM_MARK = "\u2022 ";
    public const string PRM_DRIVER_PREFIX = "DRIVER:";
    public const string PRM_EVENT_PREFIX = "VEHICLE:";
    public const string PRM_EVENT_LINK_PREFIX = "LINK:";

    public const string HEADER_DEFAULT = "";
    public const string HEADER_PERSONAL_DATA = "";
    public const string TAG_CONTENT = "CONTENT";
    public const string TEXT_EMPTY = "";
    public const string OP_2SP = "  ";
    /// <summary>
    /// Yes/no answers are stored as "1" and "0"; P_BOOL reads them and SetParam(bool) writes them.
    /// </summary>
    public const string RPRM_YES = YES;
    public const string RPRM_NO = NO;
    public const string ITEM_DRIVERS = CLICK_DRIVERS;
    public const string ITEM_DRIVERS_LAYOUT = CLICK_DRIVERS_LAYOUT;
    public const string ITEM_INTERVAL = PRM_UTC_TIME_INTERVAL;
    /// <summary>
    /// The interval row's click name is the parameter name itself, which is why OnBaseItemClick
    /// handles it under case PRM_UTC_TIME_INTERVAL.
    /// </summary>
    public const string CLICK_INTERVAL = PRM_UTC_TIME_INTERVAL;

    public const string CLICK_DRIVERS = "CLICK_DRIVERS";
    public const string CLICK_DRIVERS_LAYOUT = "CLICK_DRIVERS_LAYOUT";
    public const string CLICK_UPDATE = "CLICK_UPDATE";
    public const string CLICK_TIME_ZONE = "CLICK_TIME_ZONE";

    public const string YES = "1";
    public const string NO = "0";
    public const string CUSTOM = "CUSTOM";
    /// <summary>
    /// The default night window runs over midnight, from 22:00 to 06:00.
    /// </summary>
    public const string DEFAULT_NIGHT_BEGIN = "22:00";
    public const string DEFAULT_NIGHT_END = "06:00";
    public const string Reporter_Parameters = "Parameters";

    /// <summary>Marks that the note text carries: GUARD_C is stripped, GUARD_D stands for an empty line.</summary>
    public const string GUARD_C = "\u0001";
    public const string GUARD_D = "\u00a0";

    public static readonly bbLoc LOC_No = new() { cs = "Ne", en = "No" };
    public static readonly bbLoc LOC_Yes = new() { cs = "Ano", en = "Yes" };
    public static readonly bbLoc LOC_ParamDrivers = new() { cs = "Řidiči", en = "Drivers" };
    public static readonly bbLoc LOC_ParamInterval = new() { cs = "Období", en = "Period" };
    public static readonly bbLoc LOC_DriversLayout = new() { cs = "Rozložení řidičů", en = "Drivers layout" };
    public static readonly bbLoc LOC_Header = new() { cs = "Záhlaví", en = "Header" };
    public static readonly bbLoc LOC_ParamVehicles = new() { cs = "Vozidla", en = "Vehicles" };
    private static readonly bbLoc LOC_AllVehicles = new() { cs = "Všechna vozidla", en = "All vehicles" };
    private static readonly bbLoc LOC_GroupTasks = new() { cs = "Úkoly", en = "Tasks" };
    private static readonly bbLoc LOC_GroupCompanyReports = new() { cs = "Firemní výkazy", en = "Company reports" };
    private static readonly bbLoc LOC_TimeZone = new() { cs = "Časové pásmo", en = "Time zone" };
    private static readonly bbLoc LOC_Update = new() { cs = "Aktualizovat", en = "Update" };
    private static readonly bbLoc LOC_NoRecords = new() { cs = "Žádné záznamy", en = "No records" };
    private static readonly bbLoc LOC_Together = new() { cs = "Společně", en = "Together" };
    private static readonly bbLoc LOC_Separate = new() { cs = "Každý zvlášť", en = "Separately" };
    private static readonly bbLoc LOC_AllDrivers = new() { cs = "Všichni řidiči", en = "All drivers" };
    private static readonly bbLoc LOC_GroupWorkingTime = new() { cs = "Pracovní doba", en = "Working time" };
    private static readonly bbLoc LOC_Printed = new() { cs = "Vytištěno", en = "Printed" };

    /// <summary>
    /// Replaced on every BuildToReporter by the caller's list itself, so SetParam adds to and
    /// changes that list in place.
    /// </summary>
    private List<ReportParam> parameters = new();

    /// <summary>The API the report reads its data from, and the session token for it.</summary>
    public API_WELMERIO_INTERFACE API { get; set; }
    public string Token { get; set; } = "";

    /// <summary>The host's prompts; null when the report is built without a viewer.</summary>
    public API_REPORT_UI_INTERFACE? UI { get; set; }

    /// <summary>
    /// ReportProgress does nothing while this is null.
    /// </summary>
    public bbAppProgress_ths? Progress { get; set; }

    /// <summary>True once the parameters are confirmed; until then a report builds its parameter page only.</summary>
    public bool IsParamsPrepared { get; set; }

    /// <summary>Set by a report whose last build was the parameter page.</summary>
    public bool IsParamsView { get; protected set; }

    /// <summary>A report that needs no parameters is built straight away when opened.</summary>
    public virtual bool BuildOnOpen => false;

    public virtual bool IsReadyToBuild => true;

    public string CompanyName { get; private set; } = "";

    public string Caption { get; private set; } = "";

    /// <summary>The time the build started (UTC).</summary>
    public DateTime UtcTime { get; private set; } = DateTime.UtcNow;

    /// <summary>The report's ID: its type name.</summary>
    public string PROGID => GetName();

    protected virtual bool ShowLanguageStrip => true;

    /// <summary>
    /// Null when the LANGUAGE parameter is missing or empty.
    /// </summary>
    public string? Language => NullIfEmpty(P(PRM_LANGUAGE));

    public CultureInfo Culture
    {
        get
        {
            // No language gives the invariant culture, and so does a name the runtime rejects,
            // e.g. a misspelt code.
            try { return string.IsNullOrEmpty(Language) ? CultureInfo.InvariantCulture : CultureInfo.GetCultureInfo(Language); }
            catch (CultureNotFoundException) { return CultureInfo.InvariantCulture; }
        }
    }

    public TimeZoneInfo TimeZone
    {
        get
        {
            var id = P(PRM_TIME_ZONE);
            // Read on every access, so a changed TIME_ZONE takes effect at once; a missing or
            // unknown id gives UTC.
            return !string.IsNullOrEmpty(id) && TimeZoneInfo.TryFindSystemTimeZoneById(id, out var zone) ? zone : TimeZoneInfo.Utc;
        }
    }

    public string FontFamily => "Arial";
    /// <summary>
    /// Fonts are cached per Reporter: fontsOf is the reporter whose Fonts they come from, and
    /// BuildToReporter clears the cache for each new one.
    /// </summary>
    private SKFont? fontSmall, fontNormal, fontBold, fontCaption;
    private Reporter? fontsOf;
    public SKFont FontSmall => Font(ref fontSmall, 7f, SKFontStyle.Normal);
    public SKFont FontNormal => Font(ref fontNormal, 9f, SKFontStyle.Normal);
    public SKFont FontBold => Font(ref fontBold, 9f, SKFontStyle.Bold);
    public SKFont FontCaption => Font(ref fontCaption, 14f, SKFontStyle.Bold);

    private SKFont Font(ref SKFont? font, float size, SKFontStyle style)
    {
        // Created on first use only. Before any build, fontsOf is null and a fresh Fonts supplies
        // the font, which then stays cached until the next BuildToReporter clears it.
        if (font == null) font = (fontsOf?.Fonts ?? new Fonts()).GetFont(FontFamily, size, style);
        return font;
    }

    public abstract ReportInfo GetReportInfo(string? language = null);

    public abstract Task Build(Reporter reporter);

    public virtual Task<repClickResult> OnItemClick(repClickContext ctx) => OnBaseItemClick(ctx);

    /// <summary>
    /// Writes no rows by default.
    /// </summary>
    public virtual void WriteSectionParamRows(Cursor c, float indentPercent = 0f) { }

    public virtual Task PrepareSectionAsync() => Task.CompletedTask;

    /// <summary>The report's ID: its type name.</summary>
    public string GetName() => GetType().Name;

    /// <summary>Puts the report into the tasks group.</summary>
    protected void GRP_UKOLY(ReportInfo info, string? language)
    {
        info.GroupName = LOC_GroupTasks.GetText(language);
        // Group sort orders put working time (10) before tasks (20) and company reports (30).
        info.GroupSortOrder = 20;
    }

    /// <summary>Puts the report into the company reports group.</summary>
    protected void GRP_FIREMNI_VYKAZY(ReportInfo info, string? language)
    {
        info.GroupName = LOC_GroupCompanyReports.GetText(language);
        info.GroupSortOrder = 30;
    }

    /// <summary>Puts the report into the working-time group.</summary>
    protected void GRP_PRACOVNI_DOBA(ReportInfo info, string? language)
    {
        info.GroupName = LOC_GroupWorkingTime.GetText(language);
        info.GroupSortOrder = 10;
    }

    /// <summary>
    /// A null loc gives an empty string rather than throwing.
    /// </summary>
    public string L(bbLoc loc) => loc?.GetText(Language) ?? "";

    #region Build

    /// <summary>
    /// API entry: builds the report with the given parameters and prints it as PDF to stream.
    /// </summary>
    public async Task Build(API_WELMERIO_INTERFACE api, string apiToken, List<ReportParam> prms, Stream stream, ReportResult result)
    {
        // Set before building so the report builds its full content, not the parameter page.
        IsParamsPrepared = true;
        try
        {
            // The using disposes the reporter once the PDF has been printed.
            using var reporter = await BuildToReporter(api, apiToken, prms, result);
            reporter.PrintToPdf(stream);
            result.State = ReportResultState.Success;
            result.FileType = ReportFileType.PDF;
            result.ErrorMessage = "OK";
        }
        catch (Exception e)
        {
            result.State = ReportResultState.Error;
            result.ErrorMessage = e.Message;
            // The error is recorded in result and then rethrown, so the caller gets both; finally
            // stamps the time in every case.
            throw;
        }
        finally
        {
            result.Time = DateTime.UtcNow;
        }
    }

    /// <summary>
    /// Prints the report's built documents (in reporter) as PDF to stream.
    /// </summary>
    public void PrintToStream(Reporter reporter, Stream stream) => reporter.PrintToPdf(stream);

    /// <summary>
    /// Builds the report into a new Reporter (the viewer shows it, the API prints it).
    /// </summary>
    public async Task<Reporter> BuildToReporter(API_WELMERIO_INTERFACE api, string apiToken, List<ReportParam> prms, ReportResult? result)
    {
        API = api;
        Token = apiToken ?? "";
        // A null list becomes an empty one, so P and SetParam always have a list to work on.
        parameters = prms ?? new List<ReportParam>();
        IsParamsView = false;
        UtcTime = DateTime.UtcNow;
        var reporter = new Reporter();
        // Fonts are cleared so the next access takes them from this reporter's Fonts.
        fontsOf = reporter;
        fontSmall = fontNormal = fontBold = fontCaption = null;
        Result = result;
        // P returns null for an empty value, hence the ?? "".
        CompanyName = P(PRM_COMPANY_NAME) ?? "";
        // The API is asked only when no COMPANY_NAME parameter was given; any failure leaves the
        // name empty instead of stopping the build.
        if (string.IsNullOrEmpty(CompanyName) && api != null)
        {
            try { Company = (await api.CompanyLoad(new API_CompanyLoad_Request { Token = Token })).Company; CompanyName = Company?.Name ?? ""; }
            catch { CompanyName = ""; }
        }
        // Section preparation always runs before Build, which may rely on it.
        await PrepareSectionAsync();
        await Build(reporter);
        // A report leaves its last item open; printing closes it, the viewer shows the pages as they are.
        foreach (var document in reporter.Documents) document.EndItem();
        // result is null when the viewer builds the report, so caption and info are then not
        // copied.
        if (result != null)
        {
            result.Caption = Caption;
            result.ReportInfo = GetReportInfo(Language);
        }
        return reporter;
    }

    protected void SetReportCaption(string caption, string detail, bool sensitive = true)
    {
        // Example: caption "Report" with detail "3" gives "Report - 3"; an empty detail leaves the
        // caption alone, and a null caption becomes "".
        Caption = string.IsNullOrEmpty(detail) ? caption ?? "" : $"{caption} - {detail}";
    }

    protected void ReportProgress(string message, int? position = null, int? count = null)
    {
        if (Progress == null) return;
        // Both position and a positive count are needed for a progress step, e.g. position 3 of
        // count 10 calls WriteProgress(message, 0, 10, 3); otherwise only the message is shown.
        if (position.HasValue && count.HasValue && count.Value > 0)
            Progress.WriteProgress(message, 0, count.Value, position.Value);
        else
            Progress.WriteMessage(message);
    }

    #endregion

    #region Parameters

    /// <summary>
    /// Uses the first parameter whose name matches exactly (ordinal, case-sensitive), and turns an
    /// empty value into null.
    /// </summary>
    public string? P(string name) => NullIfEmpty(parameters.FirstOrDefault(p => p.Name == name)?.Value);

    public bool P_FILLED(string name) => !string.IsNullOrEmpty(P(name));

    /// <summary>
    /// Checks "1" and "0" first, then "true" or "false" in any case through bool.TryParse; anything
    /// else, e.g. "yes", gives defaultValue.
    /// </summary>
    public bool P_BOOL(string name, bool defaultValue = false)
    {
        var value = P(name);
        if (value == null) return defaultValue;
        if (value == YES) return true;
        if (value == NO) return false;
        return bool.TryParse(value, out var b) ? b : defaultValue;
    }

    /// <summary>A yes/no parameter; a required one that is missing throws.</summary>
    public bool P_BOOL(string name, bool defaultValue, bool required)
    {
        // An empty value counts as missing, since P returns null for it.
        if (required && P(name) == null) throw new ArgumentException(name);
        return P_BOOL(name, defaultValue);
    }

    /// <summary>A whole-number parameter; a required one that is missing throws.</summary>
    public int P_INT(string name, int defaultValue, bool required = false)
    {
        var value = P(name);
        if (value == null)
        {
            if (required) throw new ArgumentException(name);
            return defaultValue;
        }
        // Parsed with the invariant culture: "12" gives 12, while "1.5" or "abc" give defaultValue
        // even when required.
        return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue;
    }

    public bool P_SHOW_COMMENTS() => P_BOOL(PRM_SHOW_COMMENTS);

    public bool P_DRIVERS_SEPARATE() => P_BOOL(PRM_DRIVERS_SEPARATE);

    public DateTime P_UTC_TIME_BEGIN() => P_UTC(PRM_UTC_TIME_BEGIN);

    public DateTime P_UTC_TIME_END() => P_UTC(PRM_UTC_TIME_END);

    private DateTime P_UTC(string name)
        => DateTime.TryParse(P(name), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var t) ? DateTime.SpecifyKind(t, DateTimeKind.Utc) : DateTime.MinValue;

    public string P_HEADER() => P(PRM_HEADER) ?? "";

    /// <summary>
    /// The layout is stored as a yes/no value: "1" means Separate, and anything else gives
    /// Together.
    /// </summary>
    public DriversLayout P_DRIVERS_LAYOUT() => P_BOOL(PRM_DRIVERS_LAYOUT) ? DriversLayout.Separate : DriversLayout.Together;

    /// <summary>The driver identities the DRIVERS parameter names (separated by ';').</summary>
    private List<string> NamedDrivers() => (P(PRM_DRIVERS) ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries).ToList();

    /// <summary>
    /// The drivers the DRIVERS parameter names; when it names none, all drivers: every driver of
    /// the company the driver picker offers (not archived).
    /// </summary>
    public async Task<List<string>> P_DRIVERS()
    {
        // Each call with no named drivers loads the dashboard again; a null dashboard or driver
        // list gives an empty list.
        var named = NamedDrivers();
        if (named.Count > 0) return named;
        var dashboard = (await API.DashBoardLoad(new API_DashBoardLoad_Request { Token = Token })).Dashboard;
        return dashboard?.Drivers?.Where(d => !d.Archived).Select(d => d.Identity).ToList() ?? new List<string>();
    }

    public void SetParam(string name, string? value)
    {
        var p = parameters.FirstOrDefault(x => x.Name == name);
        // Adds the parameter if it is missing. A null value is stored as "", which P then reads as
        // null, so setting null clears the parameter.
        if (p == null) parameters.Add(p = new ReportParam { Name = name });
        p.Value = value ?? "";
    }

    public void SetParam(string name, bool value) => SetParam(name, value ? YES : NO);

    /// <summary>
    /// Joined with ";", the separator NamedDrivers and the vehicle helpers split on.
    /// </summary>
    public void SetParam(string name, IEnumerable<string> values) => SetParam(name, string.Join(";", values));

    /// <summary>
    /// Written in the round-trip "o" format, which P_UTC parses back; a UTC value keeps its Z
    /// marker.
    /// </summary>
    public void SetParam(string name, DateTime utc) => SetParam(name, utc.ToString("o", CultureInfo.InvariantCulture));

    #endregion

    #region Formatting

    /// <summary>
    /// MinValue and MaxValue come back unchanged so sentinel times are not shifted; any other value
    /// is treated as UTC whatever its Kind.
    /// </summary>
    public DateTime LOC(DateTime utc) => utc == DateTime.MinValue || utc == DateTime.MaxValue ? utc : TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utc, DateTimeKind.Utc), TimeZone);

    /// <summary>A UTC time in the report's zone and language; toLocal=false prints the value as it is.</summary>
    public string FMT(DateTime utc, DateTimeFmt fmt = DateTimeFmt.DateTime, bool toLocal = true)
    {
        // The standard formats: d is the short date, g the short date and time, F the full date
        // and long time, T the long time, and G the short date with long time.
        var t = toLocal ? LOC(utc) : utc;
        var c = Culture;
        return fmt switch
        {
            DateTimeFmt.YMD => t.ToString("d", c),
            DateTimeFmt.YMDHM => t.ToString("g", c),
            DateTimeFmt.Full => t.ToString("F", c),
            DateTimeFmt.TwoLines => t.ToString("d", c) + "\n" + t.ToString("T", c),
            _ => t.ToString("G", c)
        };
    }

    /// <summary>
    /// A null time prints as an empty string.
    /// </summary>
    public string FMT(DateTime? utc, DateTimeFmt fmt = DateTimeFmt.DateTime) => utc.HasValue ? FMT(utc.Value, fmt) : "";

    /// <summary>An enumeration value as its name.</summary>
    public string FMT(Enum value) => value?.ToString() ?? "";

    public string FMT_INTERVAL(DateTime utcFrom, DateTime utcTo) => FMT(utcFrom, DateTimeFmt.YMDHM) + " - " + FMT(utcTo, DateTimeFmt.YMDHM);

    /// <summary>The zone at a time as its UTC offset, e.g. "UTC+01:00".</summary>
    public string TIME_ZONE_SHORT(DateTime utc)
    {
        var offset = TimeZone.GetUtcOffset(utc);
        // The TimeSpan "hh" format prints no sign, so the sign is added by hand: an offset of
        // minus five hours gives "UTC-05:00". The offset is the zone's at that moment, so daylight
        // saving changes it.
        return "UTC" + (offset < TimeSpan.Zero ? "-" : "+") + offset.ToString(@"hh\:mm", CultureInfo.InvariantCulture);
    }

    protected string DriversRowText()
    {
        var count = NamedDrivers().Count;
        // Shows a count of named drivers, e.g. DRIVERS "a;b" gives "2"; no names gives the
        // all-drivers text.
        return count == 0 ? L(LOC_AllDrivers) : count.ToString(CultureInfo.InvariantCulture);
    }

    protected string VehiclesRowText()
    {
        var count = (P(PRM_VEHICLES) ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries).Length;
        return count == 0 ? L(LOC_AllVehicles) : count.ToString(CultureInfo.InvariantCulture);
    }

    protected string GetVehiclesDescriptionForCaption()
        => string.Join(", ", (P(PRM_VEHICLES) ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries));

    protected async Task<string> GetDriversDescriptionForCaption()
    {
        var names = new List<string>();
        foreach (var identity in NamedDrivers())
        {
            Driver? driver = null;
            // A failed load is ignored and the identity itself is shown instead of the full name.
            try { driver = (await API.DriverLoad(new API_DriverLoad_Request { Token = Token, DriverIdentity = identity })).Driver; }
            catch { }
            names.Add(driver?.PersonalInformation?.FullName?.ToString() ?? identity);
        }
        return string.Join(", ", names);
    }

    protected string DriversLayoutText(DriversLayout layout) => L(layout == DriversLayout.Separate ? LOC_Separate : LOC_Together);

    protected string HeaderDetailText(string header) => string.IsNullOrEmpty(header) ? L(LOC_No) : header;

    protected string EmploymentRangeText(Driver driver)
    {
        if (driver == null) return "";
        var begin = driver.CompanyInformation?.EmploymentStartDate is DateTime b ? FMT(b, DateTimeFmt.YMD) : "";
        var end = driver.CompanyInformation?.EmploymentEndDate is DateTime e ? FMT(e, DateTimeFmt.YMD) : "";
        // Either end may be missing: only a start date gives "start - ", and neither gives "".
        return begin.Length == 0 && end.Length == 0 ? "" : $"{begin} - {end}";
    }

    #endregion

    #region Writing

    /// <summary>Header item: company name on the left, title in caption font, then the print time.</summary>
    protected Item WriteHeader(Document doc, string companyName, string title, bool languageStrip = true)
    {
        var item = doc.BeginItem(false, false);
        var c = item.Cursor;
        // The language strip appears only when both the argument and ShowLanguageStrip allow it.
        if (languageStrip && ShowLanguageStrip) WriteLanguageStrip(c);
        c.Font = FontSmall;
        c.ForeColor = SKColors.Gray;
        c.WriteLine(companyName ?? "", null, 100f);
        c.Font = FontCaption;
        c.ForeColor = SKColors.Black;
        c.WriteLine(title ?? "", null, 100f);
        c.Font = FontNormal;
        // Leaves the cursor in the normal font for whatever the caller writes next.
        return item;
    }

    /// <summary>Page header of a built report: company, title, caption, interval and the parameter lines ("label;value").</summary>
    protected Header WriteTitleHeader(Document doc, string companyName, string title, string caption, DateTime utcFrom, DateTime utcTo, (string Text, string? Tip)[] lines)
        => WriteTitleHeader(doc, companyName, title, caption, FMT_INTERVAL(utcFrom, utcTo), lines);

    /// <summary>Page header with a ready text (e.g. when the report was generated) in place of the interval; the HEADER parameter's text, if any, comes first.</summary>
    protected Header WriteTitleHeader(Document doc, string companyName, string title, string caption, string intervalText, (string Text, string? Tip)[] lines)
    {
        var header = new Header(doc);
        var c = header.Cursor;
        c.Font = FontSmall;
        c.ForeColor = SKColors.Gray;
        // The HEADER parameter's text, when set, is printed above the company name.
        if (P_HEADER().Length > 0) c.WriteLine(P_HEADER(), null, 100f);
        c.WriteLine(companyName ?? "", null, 100f);
        c.Font = FontCaption;
        c.ForeColor = SKColors.Black;
        c.WriteLine(title ?? "", null, 100f);
        c.Font = FontBold;
        c.WriteLine(caption ?? "", null, 100f);
        c.Font = FontNormal;
        c.WriteLine(intervalText ?? "", null, 100f);
        c.Font = FontSmall;
        foreach (var (text, tip) in lines)
        {
            // Splits at the first ';' only: "Drivers;2" prints "Drivers: 2", "a;b;c" prints "a:
            // b;c", and text with no ';' prints as it is.
            var parts = (text ?? "").Split(';', 2);
            var item = c.WriteLine(parts.Length == 2 ? parts[0] + ": " + parts[1] : parts[0], null, 100f);
            item.ToolTip = tip;
        }
        // Sized to its content before it becomes the document's header.
        header.AutoHeight();
        doc.Header = header;
        return header;
    }

    protected void WriteFooter(Document doc, string reportId)
    {
        var footer = new Footer(doc);
        footer.Cursor.Font = FontSmall;
        footer.Cursor.ForeColor = SKColors.Gray;
        // Stamped with the current time at writing, not with UtcTime from the start of the build.
        footer.Cursor.WriteLine(L(LOC_Printed) + " " + FMT(DateTime.UtcNow, DateTimeFmt.YMDHM) + (string.IsNullOrEmpty(reportId) ? "" : " " + reportId), null, 100f);
        footer.AutoHeight();
        doc.Footer = footer;
    }

    protected void WriteLanguageStrip(Cursor c)
    {
        c.Font = FontSmall;
        c.ForeColor = SKColors.Gray;
        c.WriteLine(Language ?? "", null, 100f, Align.End);
    }

    protected void WriteNoRecords(Document doc)
    {
        var c = doc.BeginItem(true, true).Cursor;
        c.Font = FontNormal;
        c.WriteLine(L(LOC_NoRecords), null, 100f);
    }

    protected void WriteDriverSeparator(Document doc, bool isFirst)
    {
        // A page break comes only between drivers and only when NEW_PAGE is yes; the open item is
        // ended before the new page.
        if (!isFirst && P_BOOL(PRM_NEW_PAGE))
        {
            doc.EndItem();
            doc.NewPage();
        }
        var c = doc.BeginItem(true, true).Cursor;
        // Every driver but the first is set off by a 0.25 mm line.
        if (!isFirst) c.WriteLineItem(0.25f);
    }

    /// <summary>A parameter row: label and value; a row with a click name is active so the viewer passes clicks on it to OnItemClick.</summary>
    protected void WriteParamRow(Cursor c, string label, string? value, string? clickName, float indentPercent = 0f, bool highlightEmpty = false, string? tip = null)
    {
        var left = c.Left;
        // Widths add up to 100 percent: with indent 10 the row is a 10 space, a 30 label and a 60
        // value.
        if (indentPercent > 0) c.WriteSpace(null, null, indentPercent);
        c.Font = FontNormal;
        c.ForeColor = SKColors.Black;
        c.Write(label ?? "", null, 40f - indentPercent);
        c.Font = FontBold;
        c.ForeColor = highlightEmpty && string.IsNullOrEmpty(value) ? SKColors.Red : SKColors.Black;
        var item = c.WriteLine(value ?? "", null, 60f);
        item.Name = clickName;
        // Clickable only with both a click name and a UI, so a report printed without a viewer has
        // no active rows.
        item.IsActive = clickName != null && UI != null;
        item.ToolTip = tip;
        // WriteLine returns Left to where the value began; the next row begins where this one did.
        c.Left = left;
        c.ForeColor = SKColors.Black;
        c.Font = FontNormal;
    }

    protected void WriteTimeZoneParamRow(Cursor c) => WriteParamRow(c, L(LOC_TimeZone), TimeZone.DisplayName, CLICK_TIME_ZONE);

    protected void WriteUpdateButton(Cursor c)
    {
        c.NewLine(null, 4);
        c.Font = FontBold;
        c.ForeColor = SKColors.White;
        var item = c.WriteLine(L(LOC_Update), null, 30f, Align.Center);
        item.BackColor = new SKColor(0x1e, 0x88, 0xe5);
        item.Name = CLICK_UPDATE;
        // Active only when a viewer's UI is present; clicking it sets IsParamsPrepared in
        // OnBaseItemClick.
        item.IsActive = UI != null;
        c.ForeColor = SKColors.Black;
    }

    #endregion

    #region Clicks

    /// <summary>
    /// Lets the user pick one of the options (key, text, description) for the parameter name; the
    /// pick is stored and the report rebuilt.
    /// </summary>
    protected async Task<repClickResult> PickOption(string name, string caption, string currentKey, params (string Key, string Text, string Description)[] options)
    {
        // Without a UI, or when the user cancels, the parameter stays unchanged and no rebuild is
        // asked for.
        if (UI == null) return repClickResult.None;
        var picked = await UI.PickOption(caption, options.Select(o => new ReportOption { Key = o.Key, Text = o.Text, Description = o.Description }).ToList(), currentKey);
        if (picked == null) return repClickResult.None;
        SetParam(name, picked);
        return repClickResult.Rebuild;
    }

    /// <summary>Clicks on the rows every report shares: interval, drivers, layout, header, time zone, update.</summary>
    protected async Task<repClickResult> OnBaseItemClick(repClickContext ctx)
    {
        if (UI == null) return repClickResult.None;
        switch (ctx.Name)
        {
            case PRM_UTC_TIME_INTERVAL:
            {
                // Unset ends are passed as null so the picker starts empty, and the report's
                // TIME_ZONE is passed along.
                var interval = await UI.PickInterval(P_FILLED(PRM_UTC_TIME_BEGIN) ? P_UTC_TIME_BEGIN() : null, P_FILLED(PRM_UTC_TIME_END) ? P_UTC_TIME_END() : null, P(PRM_TIME_ZONE));
                if (interval == null) return repClickResult.None;
                SetParam(PRM_UTC_TIME_BEGIN, interval.Value.From);
                SetParam(PRM_UTC_TIME_END, interval.Value.To);
                return repClickResult.Rebuild;
            }
            case CLICK_DRIVERS:
            {
                var picked = await UI.PickDrivers((P(PRM_DRIVERS) ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries).ToList());
                if (picked == null) return repClickResult.None;
                SetParam(PRM_DRIVERS, picked.Select(d => d.Identity ?? ""));
                return repClickResult.Rebuild;
            }
            case CLICK_DRIVERS_LAYOUT:
                // Flips the layout: when it is Separate, false ("0") is stored and Together
                // follows; otherwise true is stored.
                SetParam(PRM_DRIVERS_LAYOUT, P_DRIVERS_LAYOUT() != DriversLayout.Separate);
                return repClickResult.Rebuild;
            case PRM_HEADER:
            {
                var text = await UI.AskText(L(LOC_Header), P_HEADER());
                // Null means cancelled; an empty answer is stored and clears the header, since P
                // reads "" as null.
                if (text == null) return repClickResult.None;
                SetParam(PRM_HEADER, text);
                return repClickResult.Rebuild;
            }
            case CLICK_TIME_ZONE:
            {
                var zone = await UI.PickTimeZone(P(PRM_TIME_ZONE));
                // An empty zone is treated like a cancel.
                if (string.IsNullOrEmpty(zone)) return repClickResult.None;
                SetParam(PRM_TIME_ZONE, zone);
                return repClickResult.Rebuild;
            }
            case CLICK_UPDATE:
                // Marks the parameters as confirmed, so the rebuild produces the full report
                // instead of the parameter page.
                IsParamsPrepared = true;
                return repClickResult.Rebuild;
        }
        // A name not handled here gives None; derived reports handle their own names in
        // OnItemClick.
        return repClickResult.None;
    }

    #endregion

    /// <summary>
    /// Makes an empty string and null alike for every parameter read.
    /// </summary>
    private static string? NullIfEmpty(string? s) => string.IsNullOrEmpty(s) ? null : s;
}

/// <summary>Cursor and length helpers in the form the reports call them.</summary>
public static class rep_Extensions
{
    public static MM MM(this float value) => new(value);

    public static MM MM(this int value) => new(value);

    /// <summary>A new line with spaceMM millimetres of extra space above it.</summary>
    public static void NewLine(this Cursor c, float spaceMM) => c.NewLine(null, spaceMM);

    /// <summary>
    /// Passes the width and alignment through, with null for the call's third argument.
    /// </summary>
    public static TextItem Write(this Cursor c, string text, MM? width = null, Align align = Align.Start) => c.Write(text, width, null, align);

    /// <summary>A horizontal line of the given thickness in millimetres.</summary>
    public static void WriteLineItem(this Cursor c, float widthMm) => c.WriteLineItem(widthMm, null, null, null);
}
