/*
 * Builds a work-time statement for one or more drivers over a UTC interval, either as one row per
 * local calendar day or as one row per shift. GetReportInfo declares the parameters and their
 * defaults, and Build copies the current values into instance fields through ReadSectionParams. If
 * the interval or the parameters are not ready, Build writes only a parameter page. Otherwise it
 * loads regulations and holidays, then the drivers, and BuildDrivers and WriteDriver write a title
 * header, a row per day or shift, and totals for each driver. Columns() is the one column list
 * behind the header, the rows and the totals, so all of them depend on the same fields being read
 * first. Clicks on parameter rows store a new value with SetParam and ask for a rebuild.
 */
using System.Globalization;
using lornerex.App.Localization;
using lornerex.App.ReporterEngine;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.API.Localization;
using lornerex.NorvaBex.Reports.Data;
using SkiaSharp;

namespace lornerex.NorvaBex.Reports;

/// <summary>
/// The per-report settings live in instance fields. ReadSectionParams overwrites them at the start
/// of Build and of WriteSectionParamRows, and every writer below reads them, so the writers always
/// see the values from the last read.
/// </summary>
public class rep_DriverWorkStatement : rep_Base
{

    /// <summary>
    /// Localized texts for the title, the parameter rows, the option pickers, the column headings,
    /// the tooltips and the notes. Each is resolved through L(...) or through GetText with Language
    /// or an explicit language argument.
    /// </summary>
    internal static readonly bbLoc LocTitle = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocDescription = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocRows = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocRowsDays = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocRowsShifts = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocAllDays = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocNight = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocNightTimeZone = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocShortBreaks = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocShortBreakLimit = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocShortBreakMinutes = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocSafetyBreaks = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocSafetyBreaksAuto = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocSafetyBreakMinutes = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocAvailability = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocNoteNight = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocNoteWorked = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocNoteShortBreaks = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocNoteDays = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocShortBreakLimitTip = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocSafetyBreaksTip = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocAvailabilityTip = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocNightTip = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocRowsPick = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocRowsDaysTip = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocRowsShiftsTip = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocSafetyBreaksAutoTip = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocNo = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocSafetyBreaksNoneTip = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocSafetyBreaks15Tip = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocCustom = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocSafetyBreaksCustomTip = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocSafetyBreaksAsk = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocAvailabilityYes = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocShortBreaksNoneTip = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocShortBreaks15Tip = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocShortBreaksCustomTip = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocShortBreaksAsk = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocAvailabilityNoTip = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocAvailabilityYesTip = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocAllDaysNo = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocAllDaysNoTip = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocAllDaysYes = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocAllDaysYesTip = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocProgressLoad = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocProgressBuild = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocRowsTip = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocAllDaysTip = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocShiftLengthTip = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocSafetyBreaksColumnTip = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocAvailabilityColumnTip = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocNightColumnTip = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocNotWorkedBreaksTip = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocNotWorkedRestTip = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocNotWorkedOtherTip = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocShiftLength = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocShiftExcess = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocShiftExcessTip = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocNotWorkedBreaks = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocNotWorkedRest = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocNotWorkedOther = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocNoteShifts = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocDay = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocDate = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocShiftBegin = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocShiftEnd = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocDriving = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocOtherWork = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocAvailabilityColumn = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocSafetyBreaksColumn = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocVacation = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocSickLeave = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocNightWork = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocWorked = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocTotal = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocWorkedSaturday = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocWorkedSunday = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocWorkedHoliday = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocRegulations = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocNoShifts = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocEvaluationUnavailable = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocEvaluationMissing = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocNoteRawData = new("", "", bbLocalizationPriority.Highest, "");
    private static readonly bbLoc LocRegulationUnknown = new("", "", bbLocalizationPriority.Highest, "");

    /// <summary>
    /// Holds ROWS_DAYS or ROWS_SHIFTS. ReadSectionParams compares only against ROWS_SHIFTS, so a
    /// missing or unknown value gives day rows.
    /// </summary>
    public const string PRM_ROWS = "ROWS";

    public const string PRM_ALL_DAYS = "ALL_DAYS";

    /// <summary>
    /// Holds whole minutes as invariant integer text. ParseShortBreakLimit reads any text that is
    /// not an integer from 0 to MAX_SHORT_BREAK_MINUTES as 0, which switches the short-break column
    /// and note off.
    /// </summary>
    public const string PRM_SHORT_BREAKS = "SHORT_BREAK_LIMIT";

    /// <summary>
    /// Read by ParseSafetyBreakLimit as -1 for automatic, 0 for none, or a positive number of
    /// minutes. Anything unparseable or out of range falls back to -1.
    /// </summary>
    public const string PRM_SAFETY_BREAKS = "SAFETY_BREAKS";

    public const string PRM_AVAILABILITY = "AVAILABILITY";

    /// <summary>
    /// Background used by DayColor for Saturday and Sunday rows, and by WriteTotal for the weekend
    /// total rows.
    /// </summary>
    private static readonly SKColor WeekendColor = new(0xdd, 0xeb, 0xf7);

    /// <summary>
    /// Text color of the three not-worked columns in Columns().
    /// </summary>
    private static readonly SKColor NotWorkedColor = new(0xc6, 0x28, 0x28);

    /// <summary>
    /// Background used by DayColor for holiday rows and by WriteTotal for the holiday total row.
    /// DayColor checks for a holiday before the weekend.
    /// </summary>
    private static readonly SKColor HolidayColor = new(0xfc, 0xe4, 0xcc);

    private const string ROWS_DAYS = "DAYS";

    private const string ROWS_SHIFTS = "SHIFTS";

    /// <summary>
    /// Start of the interval, assigned in Build only when both interval parameters are filled;
    /// otherwise it keeps its previous or default value. It also bounds the holiday query, the day
    /// split and the shift selection.
    /// </summary>
    private DateTime utcBegin;

    private DateTime utcEnd;

    /// <summary>
    /// When true, Build calls BuildDrivers once per driver, so each driver gets its own document
    /// and title header.
    /// </summary>
    private bool separateDrivers;

    /// <summary>
    /// Chooses between WriteShiftRows and WriteDayRows. It also changes the column set and widths
    /// and which notes are written.
    /// </summary>
    private bool shiftRows;

    /// <summary>
    /// Day mode only: also writes days whose driving, other work, availability, vacation and sick
    /// leave add up to zero.
    /// </summary>
    private bool allDays;

    /// <summary>
    /// Short-break limit in minutes, 0 to 120. A value of 0 turns off the short-break column, the
    /// header entry and the note.
    /// </summary>
    private int shortBreakLimit;

    /// <summary>
    /// -1 means automatic, 0 means no safety breaks, and a positive value is a limit in minutes.
    /// WriteDriver turns these into SummaryRules.
    /// </summary>
    private int safetyBreakLimit;

    private bool availability;

    /// <summary>
    /// Start of the night window, taken from PRM_NIGHT_BEGIN or 22:00 when that parameter is
    /// missing or does not parse. It is passed to DriverTimeline and shown by NightText.
    /// </summary>
    private TimeSpan nightBegin;

    private TimeSpan nightEnd;

    /// <summary>
    /// Regulation catalog passed to DriverTimeline.Create. It is left empty when loading fails.
    /// </summary>
    private RegulationInfo[] regulations = [];

    /// <summary>
    /// Holiday dates (date part only) for the company's country, passed to DriverTimeline. It stays
    /// empty when there is no country code or loading fails.
    /// </summary>
    private List<DateTime> holidays = [];

    private const int MAX_SHORT_BREAK_MINUTES = 2 * 60;

    private const int MAX_SAFETY_BREAK_MINUTES = 24 * 60;

    /// <summary>
    /// A new Margin is created on each access, so callers that assign it to a cursor never share
    /// one instance.
    /// </summary>
    private static Margin CellMargin => new(0.8f, 0f);

    /// <summary>
    /// Describes the report and its parameters with their defaults: day rows, all days off, short
    /// breaks set to NO, safety breaks set to -1 (automatic), availability off, and the night
    /// window from the base defaults.
    /// </summary>
    public override ReportInfo GetReportInfo(string? language = null)
    {
        var reportInfo = new ReportInfo();

        reportInfo.ID = GetName();

        // Registers the report's group on reportInfo before the name and description are set.
        GRP_PRACOVNI_DOBA(reportInfo, language);

        reportInfo.SortOrder = 10;

        reportInfo.Name = LocTitle.GetText(language);

        reportInfo.Description = LocDescription.GetText(language);

        reportInfo.Parameters.Add(new ReportParam
        {
            Name = PRM_TIME_ZONE,
            Description = "",
            ParseType = ReportParamParseType.Text,
            Value = ""
        });

        reportInfo.Parameters.Add(new ReportParam
        {
            Name = PRM_LANGUAGE,
            Description = "",
            ParseType = ReportParamParseType.Text,
            Value = ""
        });

        reportInfo.Parameters.Add(new ReportParam
        {
            Name = PRM_DRIVERS,
            Description = "",
            ParseType = ReportParamParseType.Text,
            Value = ""
        });

        reportInfo.Parameters.Add(new ReportParam
        {
            Name = PRM_UTC_TIME_BEGIN,
            Description = "",
            ParseType = ReportParamParseType.DateTime,
            Value = ""
        });

        reportInfo.Parameters.Add(new ReportParam
        {
            Name = PRM_UTC_TIME_END,
            Description = "",
            ParseType = ReportParamParseType.DateTime,
            Value = ""
        });

        reportInfo.Parameters.Add(new ReportParam
        {
            Name = PRM_DRIVERS_LAYOUT,
            Description = "",
            ParseType = ReportParamParseType.Bool,
            Value = NO
        });

        reportInfo.Parameters.Add(new ReportParam
        {
            Name = PRM_HEADER,
            Description = "",
            ParseType = ReportParamParseType.Text,
            Value = ""
        });

        reportInfo.Parameters.Add(new ReportParam
        {
            Name = PRM_NEW_PAGE,
            Description = "",
            ParseType = ReportParamParseType.Bool,
            Value = NO
        });

        reportInfo.Parameters.Add(new ReportParam
        {
            Name = PRM_ROWS,
            Description = "",
            ParseType = ReportParamParseType.Text,
            Value = ROWS_DAYS
        });

        reportInfo.Parameters.Add(new ReportParam
        {
            Name = PRM_ALL_DAYS,
            Description = "",
            ParseType = ReportParamParseType.Bool,
            Value = NO
        });

        reportInfo.Parameters.Add(new ReportParam
        {
            Name = PRM_SHORT_BREAKS,
            Description = "",
            ParseType = ReportParamParseType.Text,
            Value = NO
        });

        // Written with the invariant culture so that ParseSafetyBreakLimit reads the default back
        // as -1, the automatic mode.
        reportInfo.Parameters.Add(new ReportParam
        {
            Name = PRM_SAFETY_BREAKS,
            Description = "",
            ParseType = ReportParamParseType.Text,
            Value = (-1).ToString(CultureInfo.InvariantCulture)
        });

        reportInfo.Parameters.Add(new ReportParam
        {
            Name = PRM_AVAILABILITY,
            Description = "",
            ParseType = ReportParamParseType.Bool,
            Value = NO
        });

        reportInfo.Parameters.Add(new ReportParam
        {
            Name = PRM_NIGHT_BEGIN,
            Description = "",
            ParseType = ReportParamParseType.Text,
            Value = DEFAULT_NIGHT_BEGIN
        });

        reportInfo.Parameters.Add(new ReportParam
        {
            Name = PRM_NIGHT_END,
            Description = "",
            ParseType = ReportParamParseType.Text,
            Value = DEFAULT_NIGHT_END
        });

        return reportInfo;
    }

    /// <summary>
    /// Takes one of two paths. Without a complete interval or prepared parameters it writes only a
    /// parameter page and returns. Otherwise it loads the reference data, writes the driver
    /// documents, and finally sets the report caption.
    /// </summary>
    public override async Task Build(Reporter reporter)
    {
        // Runs first so that both the parameter page and the driver documents see the current
        // parameter values in the fields.
        ReadSectionParams();

        // Both endpoints must be present. When one is missing, utcBegin and utcEnd are not
        // assigned, and the parameter page shows no interval text and no update button.
        var ok = P_FILLED(PRM_UTC_TIME_BEGIN) && P_FILLED(PRM_UTC_TIME_END);
        if (ok)
        {
            utcBegin = P_UTC_TIME_BEGIN();
            utcEnd = P_UTC_TIME_END();
        }

        if (!ok || !IsParamsPrepared)
        {
            IsParamsView = true;

            var driversDocument = reporter.AddDocumentA4(Reporter_Parameters, 10f);
            driversDocument.Folder = Reporter_Parameters;
            driversDocument.Name = L(LocTitle);
            // Passing ok tells WriteParamsDocument whether utcBegin and utcEnd hold valid values
            // that it can format.
            var driverDocumentCursor = WriteParamsDocument(driversDocument, ok);
            if (ok) WriteUpdateButton(driverDocumentCursor);
            WriteFooter(driversDocument, "");

            SetReportCaption(L(LocTitle), "", false);
            return;
        }

        // Must finish before any driver is written, because WriteDriver hands regulations and
        // holidays to DriverTimeline.Create.
        await LoadRegulationsAndHolidaysAsync();

        var drivers = await P_DRIVERS();

        // Separate layout gives one BuildDrivers call per driver, each with a one-element list.
        // This also makes every document a one-driver document, unless that driver fails to load.
        if (separateDrivers)
        {
            foreach (var driver in drivers)
                await BuildDrivers(reporter, [driver]);
        }
        else
        {
            await BuildDrivers(reporter, drivers);
        }

        // The caption is set only after all documents are written. The true flag marks a built
        // report, unlike the false used for the parameter page.
        var captionReport = L(LocTitle);
        var driversDescription = await GetDriversDescriptionForCaption();
        SetReportCaption(captionReport, driversDescription, true);
    }

    /// <summary>
    /// Examples: "30" gives 30, "150" gives 0 because it is above 120, "-5" gives 0, and text that
    /// is not a number gives 0. An invalid value therefore means off.
    /// </summary>
    private int ParseShortBreakLimit()
    {
        return int.TryParse(P(PRM_SHORT_BREAKS), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) && value >= 0 && value <= MAX_SHORT_BREAK_MINUTES ? value : 0;
    }

    /// <summary>
    /// Examples: "-1" gives -1, "45" gives 45, "2000" gives -1, and unparseable text gives -1.
    /// Unlike short breaks, an invalid value falls back to automatic, not to off.
    /// </summary>
    private int ParseSafetyBreakLimit()
    {
        return int.TryParse(P(PRM_SAFETY_BREAKS), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) && value >= -1 && value <= MAX_SAFETY_BREAK_MINUTES ? value : -1;
    }

    /// <summary>
    /// Shows the safety-break choices with the current value preselected. It returns false, leaving
    /// the parameter unchanged, when the picker is cancelled or a custom number is missing or
    /// outside 0 to 1440. It returns true after storing a value, and OnItemClick then rebuilds.
    /// </summary>
    private async Task<bool> PickSafetyBreaks()
    {
        var options = new List<ReportOption>
        {
            new() { Key = (-1).ToString(CultureInfo.InvariantCulture), Text = L(LocSafetyBreaksAuto), Description = L(LocSafetyBreaksAutoTip) },
            new() { Key = NO, Text = L(LocNo), Description = L(LocSafetyBreaksNoneTip) },
            new() { Key = 15.ToString(), Text = SafetyBreakMinutesText(15), Description = L(LocSafetyBreaks15Tip) }
        };
        // A current custom limit such as 45 gets its own entry, so that the preselected key
        // matches an option. The value 15 already has a fixed entry.
        if (safetyBreakLimit > 0 && safetyBreakLimit != 15)
        {
            options.Add(new() { Key = safetyBreakLimit.ToString(CultureInfo.InvariantCulture), Text = SafetyBreakMinutesText(safetyBreakLimit) });
        }
        options.Add(new() { Key = CUSTOM, Text = L(LocCustom), Description = L(LocSafetyBreaksCustomTip) });
        var value = await UI!.PickOption(L(LocSafetyBreaks), options, safetyBreakLimit.ToString(CultureInfo.InvariantCulture));
        if (value == null) return false;
        if (value == CUSTOM)
        {
            // The custom prompt starts from the current positive limit, or from 30 when the mode
            // is automatic or none.
            var minutes = await UI.AskInt(L(LocSafetyBreaksAsk), safetyBreakLimit > 0 ? safetyBreakLimit : 30);
            // An entered 0 is accepted and stored as "0", which ParseSafetyBreakLimit reads as no
            // safety breaks.
            if (!minutes.HasValue || minutes.Value < 0 || minutes.Value > MAX_SAFETY_BREAK_MINUTES) return false;
            value = minutes.Value.ToString(CultureInfo.InvariantCulture);
        }
        // The value stored is either a picked option key or the custom minutes as invariant text.
        SetParam(PRM_SAFETY_BREAKS, value);
        return true;
    }

    /// <summary>
    /// Same flow as PickSafetyBreaks, but there is no automatic option, the custom prompt starts
    /// from 15, and the range is 0 to MAX_SHORT_BREAK_MINUTES.
    /// </summary>
    private async Task<bool> PickShortBreaks()
    {
        var options = new List<ReportOption>
        {
            new() { Key = NO, Text = L(LocNo), Description = L(LocShortBreaksNoneTip) },
            new() { Key = 15.ToString(), Text = ShortBreakMinutesText(15), Description = L(LocShortBreaks15Tip) }
        };
        // Adds the current custom limit, for example 20, as an option so that the preselected key
        // can match it.
        if (shortBreakLimit > 0 && shortBreakLimit != 15)
        {
            options.Add(new() { Key = shortBreakLimit.ToString(CultureInfo.InvariantCulture), Text = ShortBreakMinutesText(shortBreakLimit) });
        }
        options.Add(new() { Key = CUSTOM, Text = L(LocCustom), Description = L(LocShortBreaksCustomTip) });
        var value = await UI!.PickOption(L(LocShortBreakLimit), options, shortBreakLimit.ToString(CultureInfo.InvariantCulture));
        if (value == null) return false;
        if (value == CUSTOM)
        {
            var minutes = await UI.AskInt(L(LocShortBreaksAsk), shortBreakLimit > 0 ? shortBreakLimit : 15);
            if (!minutes.HasValue || minutes.Value < 0 || minutes.Value > MAX_SHORT_BREAK_MINUTES) return false;
            value = minutes.Value.ToString(CultureInfo.InvariantCulture);
        }
        SetParam(PRM_SHORT_BREAKS, value);
        return true;
    }

    /// <summary>
    /// Offers two options and stores the choice as a boolean. A cancelled picker returns false and
    /// leaves the parameter unchanged.
    /// </summary>
    private async Task<bool> PickAvailability()
    {
        var value = await UI!.PickOption(L(LocAvailability), [new() { Key = NO, Text = L(LocNo), Description = L(LocAvailabilityNoTip) }, new() { Key = YES, Text = L(LocAvailabilityYes), Description = L(LocAvailabilityYesTip) }], availability ? YES : NO);
        if (value == null) return false;
        SetParam(PRM_AVAILABILITY, value == YES);
        return true;
    }

    private string ShortBreakLimitText()
    {
        // A limit of 0 or less is shown as the generic "no" text rather than as minutes.
        if (shortBreakLimit <= 0) return L(LOC_No);
        return ShortBreakMinutesText(shortBreakLimit);
    }

    private string ShortBreakMinutesText(int minutes)
    {
        return LocShortBreakMinutes.GetText(Language, new List<bbLocParam> { bbLocParam.Text(minutes.ToString()) });
    }

    private string SafetyBreakLimitText()
    {
        // Example mapping: -1 gives the automatic text, 0 gives "no", and 20 gives the minutes
        // text with 20 inserted.
        return safetyBreakLimit switch
        {
            < 0 => L(LocSafetyBreaksAuto),
            0 => L(LOC_No),
            _ => SafetyBreakMinutesText(safetyBreakLimit)
        };
    }

    private string SafetyBreakMinutesText(int minutes)
    {
        return LocSafetyBreakMinutes.GetText(Language, new List<bbLocParam> { bbLocParam.Text(minutes.ToString()) });
    }

    private string NightText()
    {
        // The hour is not zero-padded but the minutes are, so the defaults show as "22:00 - 6:00"
        // and 6 h 5 min shows as "6:05".
        return $"{nightBegin.Hours}:{nightBegin.Minutes:00} - {nightEnd.Hours}:{nightEnd.Minutes:00}";
    }

    /// <summary>
    /// Parses the parameter with the invariant culture, so "21:30" gives 21:30. Missing or
    /// unparseable text returns defaultValue.
    /// </summary>
    private TimeSpan ParseTimeOfDay(string paramName, TimeSpan defaultValue)
    {
        var text = P(paramName);
        if (!string.IsNullOrEmpty(text) && TimeSpan.TryParse(text, CultureInfo.InvariantCulture, out var result))
        {
            return result;
        }

        return defaultValue;
    }

    /// <summary>
    /// Each load is wrapped on its own, and any failure leaves the matching list empty instead of
    /// stopping the report. Holidays are requested only when the company has a country code.
    /// </summary>
    private async Task LoadRegulationsAndHolidaysAsync()
    {
        try
        {
            var value = await API.RegulationsLoad(new API_RegulationsLoad_Request
            {
                Token = Token
            });
            regulations = value.Regulations ?? [];
        }
        catch
        {
            regulations = [];
        }

        // Reset before the try so that a failed or skipped load never keeps holidays from an
        // earlier build.
        holidays = [];
        try
        {
            var company = (await API.CompanyLoad(new API_CompanyLoad_Request
            {
                Token = Token
            })).Company;
            if (!string.IsNullOrEmpty(company?.CountryCode))
            {
                // The query reaches two days past each end of the interval, so for 1 to 31 March
                // it asks for 27 February to 2 April. A local date that differs from the UTC
                // endpoint still finds its holiday. Only the date part of each holiday is kept.
                holidays =
                [
                    .. (await API.HolidaysLoad(new API_HolidaysLoad_Request
                    {
                        Token = Token,
                        Country = company.CountryCode,
                        From = utcBegin.AddDays(-2.0),
                        To = utcEnd.AddDays(2.0)
                    })).Holidays.Select((Holiday h) => h.Date.Date)
                ];
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Writes the parameter page, with the interval, drivers, section rows and header text as rows.
    /// index says whether the interval fields are valid to format. The cursor is returned so that
    /// Build can append an update button below the rows.
    /// </summary>
    private lornerex.App.ReporterEngine.Cursor WriteParamsDocument(Document document, bool index)
    {
        var cursor = WriteHeader(document, CompanyName, L(LocTitle), false).Cursor;
        cursor.Move(0.MM(), 4.MM());
        WriteTimeZoneParamRow(cursor);
        WriteParamRow(cursor, L(LOC_ParamInterval), index ? FMT_INTERVAL(utcBegin, utcEnd) : null, PRM_UTC_TIME_INTERVAL, 0f, true, null);
        WriteParamRow(cursor, L(LOC_ParamDrivers), DriversRowText(), CLICK_DRIVERS);
        WriteSectionParamRows(cursor);
        WriteParamRow(cursor, L(LOC_Header), HeaderDetailText(P_HEADER()), PRM_HEADER);
        return cursor;
    }

    /// <summary>
    /// Copies the parameter store into the fields. It must run before any code that reads
    /// shiftRows, allDays, the break limits, availability or the night window.
    /// </summary>
    private void ReadSectionParams()
    {
        separateDrivers = P_DRIVERS_LAYOUT() == DriversLayout.Separate;
        // A missing rows parameter counts as day rows, the same default that GetReportInfo
        // declares.
        shiftRows = (P(PRM_ROWS) ?? ROWS_DAYS) == ROWS_SHIFTS;
        allDays = P_BOOL(PRM_ALL_DAYS);
        shortBreakLimit = ParseShortBreakLimit();
        safetyBreakLimit = ParseSafetyBreakLimit();
        availability = P_BOOL(PRM_AVAILABILITY);
        nightBegin = ParseTimeOfDay(PRM_NIGHT_BEGIN, new(22, 0, 0));
        nightEnd = ParseTimeOfDay(PRM_NIGHT_END, new(6, 0, 0));
    }

    /// <summary>
    /// Calls ReadSectionParams itself, so its rows reflect the current parameters even when it is
    /// called outside Build. The all-days row appears only in day mode, and the night row has no
    /// click key.
    /// </summary>
    public override void WriteSectionParamRows(Cursor c, float indentPercent = 0)
    {
        ReadSectionParams();
        WriteParamRow(c, L(LOC_DriversLayout), DriversLayoutText(P_DRIVERS_LAYOUT()), CLICK_DRIVERS_LAYOUT, indentPercent);
        WriteParamRow(c, L(LocRows), shiftRows ? L(LocRowsShifts) : L(LocRowsDays), PRM_ROWS, indentPercent, false, L(LocRowsTip));
        if (!shiftRows) WriteParamRow(c, L(LocAllDays), allDays ? L(LOC_Yes) : L(LOC_No), PRM_ALL_DAYS, indentPercent, false, L(LocAllDaysTip));
        WriteParamRow(c, L(LocNight), NightText() + " (" + L(LocNightTimeZone) + ")", null, indentPercent, false, L(LocNightTip));
        WriteParamRow(c, L(LocSafetyBreaks), SafetyBreakLimitText(), PRM_SAFETY_BREAKS, indentPercent, false, L(LocSafetyBreaksTip));
        WriteParamRow(c, L(LocShortBreakLimit), ShortBreakLimitText(), PRM_SHORT_BREAKS, indentPercent, false, L(LocShortBreakLimitTip));
        WriteParamRow(c, L(LocAvailability), availability ? L(LOC_Yes) : L(LOC_No), PRM_AVAILABILITY, indentPercent, false, L(LocAvailabilityTip));
    }

    /// <summary>
    /// Returns Rebuild only when a picker stored a new value. A cancelled picker breaks out of the
    /// switch and ends at None. Names this report does not handle go to the base class.
    /// </summary>
    public override async Task<repClickResult> OnItemClick(repClickContext ctx)
    {
        if (UI == null) return repClickResult.None;
        switch (ctx.Name)
        {
            case CLICK_DRIVERS:
            {
                // The stored identities are split on ';', dropping empty entries, and passed to
                // the picker as its preselection. A picked driver with no identity is stored as
                // empty text.
                var value = await UI.PickDrivers((P(PRM_DRIVERS) ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries).ToList());
                if (value == null) break;
                SetParam(PRM_DRIVERS, value.Select((Driver d) => d.Identity ?? ""));
                return repClickResult.Rebuild;
            }
            case PRM_ROWS:
            {
                // A missing rows parameter preselects days, matching how ReadSectionParams reads
                // it.
                var value = await UI.PickOption(L(LocRowsPick), [new() { Key = ROWS_DAYS, Text = L(LocRowsDays), Description = L(LocRowsDaysTip) }, new() { Key = ROWS_SHIFTS, Text = L(LocRowsShifts), Description = L(LocRowsShiftsTip) }], P(PRM_ROWS) ?? ROWS_DAYS);
                if (value == null) break;
                SetParam(PRM_ROWS, value);
                return repClickResult.Rebuild;
            }
            case PRM_ALL_DAYS:
            {
                var value = await UI.PickOption(L(LocAllDays), [new() { Key = NO, Text = L(LocAllDaysNo), Description = L(LocAllDaysNoTip) }, new() { Key = YES, Text = L(LocAllDaysYes), Description = L(LocAllDaysYesTip) }], allDays ? YES : NO);
                if (value == null) break;
                SetParam(PRM_ALL_DAYS, value == YES);
                return repClickResult.Rebuild;
            }
            case PRM_AVAILABILITY:
                return await PickAvailability() ? repClickResult.Rebuild : repClickResult.None;
            case PRM_SHORT_BREAKS:
                return await PickShortBreaks() ? repClickResult.Rebuild : repClickResult.None;
            case PRM_SAFETY_BREAKS:
                return await PickSafetyBreaks() ? repClickResult.Rebuild : repClickResult.None;
            default:
                return await base.OnItemClick(ctx);
        }
        return repClickResult.None;
    }

    /// <summary>
    /// Loads every identity, then writes one document with a shared title header, any load errors,
    /// and one section per loaded driver. Progress counts from 0 to twice the number of identities.
    /// With 3 identities of which 2 load, it reports steps 0, 1, 2 for loading and 3, 4 for
    /// building, out of 6.
    /// </summary>
    private async Task BuildDrivers(Reporter reporter, List<string> identities)
    {
        var drivers = new List<Driver>();
        var messages = new List<string>();
        var num = 0;
        foreach (var item in identities)
        {
            num++;
            ReportProgress(LocProgressLoad.GetText(null, new List<bbLocParam>
            {
                bbLocParam.Text(num.ToString()),
                bbLocParam.Text(identities.Count.ToString())
            }), num - 1, identities.Count * 2);
            try
            {
                var driver = (await API.DriverLoad(new API_DriverLoad_Request
                {
                    Token = Token,
                    DriverIdentity = item,
                    Data = true,
                    Documents = true,
                    Evaluation = true
                })).Driver;
                // A request that returns no driver records just the identity as a message.
                if (driver != null)
                {
                    drivers.Add(driver);
                }
                else
                {
                    messages.Add(item);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                messages.Add(item + ";" + ex.Message);
            }
        }

        // Counts as one driver only when exactly one loaded and nothing failed. In that case the
        // caption and document name use the driver's full name, and WriteDriver omits the name
        // line.
        var isOneDriver = drivers.Count == 1 && messages.Count == 0;
        var reportCaption = isOneDriver ? drivers[0].PersonalInformation.FullName.ToString() : await GetDriversDescriptionForCaption();
        var document = reporter.AddDocumentA4(Reporter_Parameters, 10f);
        document.Folder = Reporter_Parameters;
        document.Name = isOneDriver ? reportCaption : L(LocTitle);
        // Each header entry is "label;value" with an optional tooltip. The entries follow the
        // settings: all days only in day mode, short breaks only when the limit is above 0, and
        // availability only when it is on.
        var value = new List<(string, string?)>
        {
            ($"{L(LocRows)};{(shiftRows ? L(LocRowsShifts) : L(LocRowsDays))}", L(LocRowsTip))
        };
        if (!shiftRows)
        {
            value.Add(($"{L(LocAllDays)};{(allDays ? L(LOC_Yes) : L(LOC_No))}", L(LocAllDaysTip)));
        }

        value.Add(($"{L(LocSafetyBreaks)};{SafetyBreakLimitText()}", L(LocSafetyBreaksTip)));
        if (shortBreakLimit > 0)
        {
            value.Add(($"{L(LocShortBreakLimit)};{ShortBreakLimitText()}", L(LocShortBreakLimitTip)));
        }

        if (availability)
        {
            value.Add(($"{L(LocAvailability)};{L(LOC_Yes)}", L(LocAvailabilityTip)));
        }

        // Counts the identities in the parameter, not the loaded drivers, so the layout entry
        // appears whenever the selection holds anything other than exactly one driver.
        if ((P(PRM_DRIVERS) ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries).Length != 1)
        {
            value.Add(($"{L(LOC_DriversLayout)};{DriversLayoutText(P_DRIVERS_LAYOUT())}", null));
        }

        value.Add(($"{L(LocNight)};{NightText()} ({L(LocNightTimeZone)})", L(LocNightTip)));
        value.Add((TIME_ZONE_SHORT(utcBegin), null));
        Header header = WriteTitleHeader(document, CompanyName, L(LocTitle), reportCaption, utcBegin, utcEnd, value.ToArray());
        header.Cursor.Move(0.MM(), 2.MM());
        header.Cursor.WriteLineItem();
        WriteFooter(document, "");
        // Load failures are printed in red before any driver section, each as its own item.
        foreach (var item2 in messages)
        {
            document.BeginItem(true, true);
            document.Cursor.Font = FontSmall;
            document.Cursor.ForeColor = SKColors.Red;
            document.Cursor.WriteLine(item2, null, 100);
        }

        var isFirstDriver = true;
        var driverIndex = 0;
        foreach (var driver in drivers)
        {
            driverIndex++;
            ReportProgress(LocProgressBuild.GetText(null, new List<bbLocParam>
            {
                bbLocParam.Text(driverIndex.ToString()),
                bbLocParam.Text(drivers.Count.ToString()),
                bbLocParam.Text(driver.PersonalInformation.FullName.ToString())
            }), identities.Count + driverIndex - 1, identities.Count * 2);
            // The first driver is flagged so that its separator can differ from the ones between
            // later drivers.
            WriteDriverSeparator(document, isFirstDriver);
            isFirstDriver = false;
            WriteDriver(document, driver, !isOneDriver);
        }
    }

    /// <summary>
    /// Writes one driver's section: an optional name, the employment range, an evaluation warning,
    /// the rows, the totals and the notes. Any exception, including one from DriverTimeline.Create,
    /// is caught and printed in red, so the remaining drivers are still written.
    /// </summary>
    private void WriteDriver(Document document, Driver driver, bool index)
    {
        lornerex.App.ReporterEngine.Cursor c;
        try
        {
            var driverTimeline = DriverTimeline.Create(driver, new DriverTimelineOptions { Catalog = regulations, NightBegin = nightBegin, NightEnd = nightEnd, Holidays = holidays });

            document.BeginItem(true, true);
            c = document.Cursor;
            // The name line is written only when several drivers share the document, because a
            // single driver's name is already in the title.
            if (index)
            {
                c.Font = FontBold;
                c.ForeColor = SKColors.Black;
                c.Write(driver.PersonalInformation.FullName.ToString());
                c.Write(" ");
            }

            c.Font = FontSmall;
            c.ForeColor = SKColors.Gray;
            c.Write(EmploymentRangeText(driver));
            c.WriteLine("");
            // Every status other than UpToDate adds a red warning. Missing has its own text, and
            // every other status shares the unavailable text.
            if (driverTimeline.Status != EvaluationStatus.UpToDate)
            {
                document.BeginItem(true, true);
                document.Cursor.Font = FontSmall;
                document.Cursor.ForeColor = SKColors.Red;
                document.Cursor.WriteLine(L(driverTimeline.Status == EvaluationStatus.Missing ? LocEvaluationMissing : LocEvaluationUnavailable), null, 100);
            }

            // With safetyBreakLimit -1, SafetyBreaks is on and SafetyBreakLimit is null. With 0,
            // it is off. With 30, it is on with a 30-minute limit. A short-break limit of 0
            // becomes a zero TimeSpan.
            var summaryRules = new SummaryRules
            {
                Availability = availability,
                SafetyBreaks = safetyBreakLimit != 0,
                SafetyBreakLimit = (safetyBreakLimit > 0 ? TimeSpan.FromMinutes(safetyBreakLimit) : null),
                ShortBreakLimit = TimeSpan.FromMinutes(shortBreakLimit)
            };
            var driverBuffer = new DriverBuffer();
            // The returned flag is true when any written row was summarized from raw activity
            // data. It decides whether the raw-data note is added.
            var flag = shiftRows ? WriteShiftRows(document, driverTimeline, summaryRules, driverBuffer) : WriteDayRows(document, driverTimeline, summaryRules, driverBuffer);
            // Must come after the row writer, which adds each row into driverBuffer through
            // AddRow.
            WriteTotal(document, driverBuffer);
            document.BeginItem(true, true);
            document.Cursor.Font = FontSmall;
            document.Cursor.ForeColor = SKColors.Gray;
            document.Cursor.WriteLine(LocNoteNight.GetText(Language, new List<bbLocParam> { bbLocParam.Text(NightText()) }), null, 100);
            document.Cursor.WriteLine(WorkedNote(), null, 100);
            if (shortBreakLimit > 0)
            {
                document.Cursor.WriteLine(ShortBreaksNote(), null, 100);
            }

            if (shiftRows)
            {
                document.Cursor.WriteLine(L(LocNoteShifts), null, 100);
                document.Cursor.WriteLine(L(LocShiftExcessTip), null, 100);
            }
            else
            {
                document.Cursor.WriteLine(L(LocNoteDays), null, 100);
            }

            if (flag)
            {
                document.Cursor.WriteLine(L(LocNoteRawData), null, 100);
            }

            document.Cursor.ForeColor = SKColors.Black;
            document.Cursor.WriteLine("");
        }
        catch (Exception ex)
        {
            document.BeginItem(true, true);
            document.Cursor.Font = FontSmall;
            document.Cursor.ForeColor = SKColors.Red;
            document.Cursor.WriteLine(ex.Message);
        }
    }

    /// <summary>
    /// The single column list used by WriteColumnHeader, WriteRow, WriteTotal and ColumnWidths.
    /// They match cells by index, so the order here is the order everywhere. Each Value function
    /// takes the buffer and the showZero flag. Both modes have 11 columns, or 12 with short breaks.
    /// </summary>
    private List<(string Label, Func<DriverBuffer, bool, string> Value, SKColor Color, string? Tip)> Columns()
    {
        SKColor sKColor = SKColors.Black;
        var list = new List<(string Label, Func<DriverBuffer, bool, string> Value, SKColor Color, string? Tip)>();
        if (shiftRows)
        {
            // The shift-only columns come first: shift length, then excess.
            list.Add((L(LocShiftLength), (DriverBuffer result, bool str) => Duration2String(result.ShiftLength, str), sKColor, L(LocShiftLengthTip)));
            // Excess is shown only for shifts marked excessive, except in the total row where
            // showZero is true and it always prints, for example "0:00" when no shift was
            // excessive.
            list.Add((L(LocShiftExcess), (DriverBuffer result, bool str) => result.ShiftExcessive | str ? Duration2String(result.ExcessLength, str) : "", sKColor, L(LocShiftExcessTip)));
        }

        list.Add((L(LocDriving), (DriverBuffer result, bool str) => Duration2String(result.Summary.Driving, str), sKColor, null));
        list.Add((L(LocOtherWork), (DriverBuffer result, bool str) => Duration2String(result.Summary.OtherWork, str), sKColor, null));
        // The availability column is always present, even when availability is off.
        list.Add((L(LocAvailabilityColumn), (DriverBuffer result, bool str) => Duration2String(result.Summary.Availability, str), sKColor, L(LocAvailabilityColumnTip)));
        list.Add((L(LocSafetyBreaksColumn), (DriverBuffer result, bool str) => Duration2String(result.Summary.SafetyBreaks, str), sKColor, L(LocSafetyBreaksColumnTip)));
        if (shortBreakLimit > 0)
        {
            list.Add((L(LocShortBreaks), (DriverBuffer result, bool str) => Duration2String(result.Summary.ShortBreaks, str), sKColor, ShortBreaksNote()));
        }

        // Vacation and sick leave are shown only in day mode.
        if (!shiftRows)
        {
            list.Add((L(LocVacation), (DriverBuffer result, bool str) => Duration2String(result.Summary.Vacation, str), sKColor, null));
            list.Add((L(LocSickLeave), (DriverBuffer result, bool str) => Duration2String(result.Summary.SickLeave, str), sKColor, null));
        }

        list.Add((L(LocNightWork), (DriverBuffer result, bool str) => Duration2String(result.Summary.WorkedAtNight, str), sKColor, LocNightColumnTip.GetText(Language, new List<bbLocParam> { bbLocParam.Text(NightText()) })));
        list.Add((L(LocNotWorkedBreaks), (DriverBuffer result, bool str) => Duration2String(result.Summary.NotWorkedBreaks, str), NotWorkedColor, L(LocNotWorkedBreaksTip)));
        list.Add((L(LocNotWorkedRest), (DriverBuffer result, bool str) => Duration2String(result.Summary.NotWorkedRest, str), NotWorkedColor, L(LocNotWorkedRestTip)));
        list.Add((L(LocNotWorkedOther), (DriverBuffer result, bool str) => Duration2String(result.Summary.NotWorkedOther, str), NotWorkedColor, L(LocNotWorkedOtherTip)));
        list.Add((L(LocWorked), (DriverBuffer result, bool str) => Duration2String(result.Summary.Worked, str), sKColor, WorkedNote()));
        return list;
    }

    /// <summary>
    /// Lists the labels of the parts that the settings add into Worked: driving and other work
    /// always, availability when on, safety breaks unless the limit is 0 (with the limit text when
    /// it is positive), and short breaks when their limit is above 0.
    /// </summary>
    private string WorkedNote()
    {
        var list = new List<string>
        {
            L(LocDriving),
            L(LocOtherWork)
        };
        if (availability)
        {
            list.Add(L(LocAvailabilityColumn));
        }

        if (safetyBreakLimit != 0)
        {
            list.Add((safetyBreakLimit > 0) ? (L(LocSafetyBreaksColumn) + " (" + SafetyBreakLimitText() + ")") : L(LocSafetyBreaksColumn));
        }

        if (shortBreakLimit > 0)
        {
            list.Add(L(LocShortBreaks));
        }

        return LocNoteWorked.GetText(Language, new List<bbLocParam> { bbLocParam.Text(string.Join(", ", list)) });
    }

    private string ShortBreaksNote()
    {
        return LocNoteShortBreaks.GetText(Language, new List<bbLocParam> { bbLocParam.Text(shortBreakLimit.ToString()) });
    }

    /// <summary>
    /// Returns column widths in percent. The first two columns are fixed (12 and 12 in shift mode,
    /// 6 and 11 in day mode), and the remaining width is split evenly over the row value columns.
    /// For 11 day-mode value columns each gets (100 - 17) / 11, about 7.55.
    /// </summary>
    private float[] ColumnWidths(int row)
    {
        var num = shiftRows ? 12f : 6f;
        var num2 = shiftRows ? 12f : 11f;
        var array = new float[2 + row];
        array[0] = num;
        array[1] = num2;
        for (var i = 0; i < row; i++)
        {
            array[2 + i] = (100f - num - num2) / row;
        }

        return array;
    }

    /// <summary>
    /// The two leading captions (day and date, or shift begin and end) have null tooltips, which
    /// keeps the tooltip array aligned with the cells.
    /// </summary>
    private void WriteColumnHeader(Document document)
    {
        var list = Columns();
        var list2 = new List<string>(shiftRows ? new[] { L(LocShiftBegin), L(LocShiftEnd) } : new[] { L(LocDay), L(LocDate) });
        list2.AddRange(list.Select((res) => res.Label));
        var list3 = new List<string?>
        {
            null, null
        };
        list3.AddRange(list.Select((it) => it.Tip));
        WriteHeaderRow(document, ColumnWidths(list.Count), list2.ToArray(), list3.ToArray());
    }

    /// <summary>
    /// Writes one data or total row with the columns from Columns(). For the total row (being
    /// true), the first two cells merge into one left-aligned cell whose width is the sum of both
    /// (6 + 11 = 17 in day mode), the caption is dropped, and the values are bold and shown even at
    /// zero.
    /// </summary>
    private void WriteRow(Document document, string date, string caption, DriverBuffer res, SKColor color, bool being)
    {
        var periods = Columns();
        var widths2 = ColumnWidths(periods.Count).ToList();
        var strArray = new List<string> { date, caption };
        var colors = new List<SKColor> { SKColors.Black, SKColors.Black };
        var cursorColumnsSplit = 2;
        if (being)
        {
            widths2[0] += widths2[1];
            widths2.RemoveAt(1);
            strArray.RemoveAt(1);
            colors.RemoveAt(1);
            cursorColumnsSplit = 1;
        }

        strArray.AddRange(periods.Select((f) => f.Value(res, being)));
        colors.AddRange(periods.Select((f) => f.Color));
        WriteCells(document, widths2.ToArray(), color, being, strArray.ToArray(), colors.ToArray(), cursorColumnsSplit);
    }

    /// <summary>
    /// Splits the interval into local days. Each day is split again where a CalendarDay regulation
    /// period starts, so a day on which the regulation changes gives two rows. Each written row is
    /// also added into result. It returns whether any written row used raw data.
    /// </summary>
    private bool WriteDayRows(Document document, DriverTimeline driverTimeline, SummaryRules filter, DriverBuffer result)
    {
        WriteColumnHeader(document);
        var flag = false;
        var str = "";
        foreach (var period in TimeTools.SplitDays(utcBegin, utcEnd, TimeZone))
        {
            IEnumerable<DateTime> dates = driverTimeline.RegulationPeriods(RegulationGroup.CalendarDay, period.From, period.To).Select((RegulationPeriod p) => p.From);
            var enumerable = TimeTools.SplitBy(period.From, period.To, dates);
            foreach (var item in enumerable)
            {
                DriverBuffer driverBuffer = new();
                AddSummary(driverBuffer.Summary, driverTimeline.Summarize(item.From, item.To, filter));
                var summary = driverBuffer.Summary;
                // Skips a day segment with no driving, other work, availability, vacation or sick
                // leave unless allDays is set. Breaks and not-worked time alone do not produce a
                // row.
                if (!(summary.Driving + summary.OtherWork + summary.Availability + summary.Vacation + summary.SickLeave == TimeSpan.Zero) || allDays)
                {
                    string periodIntervalCaption = RegulationsCaption(driverTimeline, item.From);
                    // A regulation caption is written only when it differs from the last one
                    // written, so consecutive rows under the same regulations share one caption.
                    if (periodIntervalCaption != str)
                    {
                        WriteCaption(document, periodIntervalCaption);
                        str = periodIntervalCaption;
                    }
                    var localTime = TimeZoneInfo.ConvertTimeFromUtc(item.From, TimeZone);
                    // The day name comes from the local time in Culture, while the date cell
                    // formats the UTC start through FMT. The background follows the local date.
                    WriteRow(document, localTime.ToString("ddd", Culture), FMT(item.From, DateTimeFmt.YMD, true), driverBuffer, DayColor(driverTimeline, localTime.Date), false);
                    AddRow(result, driverBuffer);
                    flag |= (summary.ActivitySource == ActivitySource.Raw);
                }
            }
        }

        return flag;
    }

    /// <summary>
    /// Writes one row per shift that starts within the interval. When there are none, it prints a
    /// note, writes no column header, and returns false. Each row covers the span from shift start
    /// to rest begin.
    /// </summary>
    private bool WriteShiftRows(Document document, DriverTimeline driverTimeline, SummaryRules filter, DriverBuffer result)
    {
        var array = driverTimeline.Shifts(utcBegin, utcEnd, ShiftSelection.StartsInRange);
        if (array.Count == 0)
        {
            document.BeginItem(true, true);
            document.Cursor.Font = FontSmall;
            document.Cursor.WriteLine(L(LocNoShifts), null, 100);
            return false;
        }
        WriteColumnHeader(document);
        var result2 = false;
        var str = "";
        foreach (var shift in array)
        {
            var periodIntervalCaption = RegulationsCaption(driverTimeline, shift.From);
            if (periodIntervalCaption != str)
            {
                WriteCaption(document, periodIntervalCaption);
                str = periodIntervalCaption;
            }

            DriverBuffer driverBuffer = new();
            AddSummary(driverBuffer.Summary, driverTimeline.Summarize(shift.From, shift.RestBegin, filter));
            // Shift length is measured from the shift start to the start of the following rest,
            // the same span that was summarized.
            driverBuffer.ShiftLength = shift.RestBegin - shift.From;
            // When MarkedShift returns a span for this shift, its length becomes the excess and
            // the row is flagged excessive. That flag makes the excess cell visible.
            var timeSpan = driverTimeline.MarkedShift(shift, TimeSpan.FromHours(2.0));
            if (timeSpan.HasValue)
            {
                driverBuffer.ExcessLength = timeSpan.Value.Length;
                driverBuffer.ShiftExcessive = true;
            }

            var localTime = TimeZoneInfo.ConvertTimeFromUtc(shift.From, TimeZone);
            // The two leading cells show the local begin of the shift and of the rest. The
            // background follows the local date on which the shift starts.
            WriteRow(document, DateTimeText(shift.From), DateTimeText(shift.RestBegin), driverBuffer, DayColor(driverTimeline, localTime.Date), false);
            AddRow(result, driverBuffer);
            result2 |= (driverBuffer.Summary.ActivitySource == ActivitySource.Raw);
        }
        return result2;
    }

    /// <summary>
    /// Writes a thin rule, then the bold total row for the driver, then three rows for the time
    /// worked on Saturday, Sunday and holidays. These three are always shown, even at zero. Their
    /// label spans all but the last column, and their value is in the last column's width, for
    /// example about 92.45 and 7.55 percent in day mode.
    /// </summary>
    private void WriteTotal(Document document, DriverBuffer result)
    {
        document.BeginItem(true, true);
        document.Cursor.WriteLineItem(0.25f.MM());
        WriteRow(document, L(LocTotal), "", result, SKColors.Transparent, true);
        var array = ColumnWidths(Columns().Count);
        var num = array[^1];
        var summary = result.Summary;
        var array2 = new (bbLoc caption, TimeSpan length, SKColor color)[3]
        {
            (LocWorkedSaturday, summary.WorkedSaturday, WeekendColor),
            (LocWorkedSunday, summary.WorkedSunday, WeekendColor),
            (LocWorkedHoliday, summary.WorkedOnHoliday, HolidayColor)
        };
        foreach (var tuple in array2)
        {
            var item = tuple.caption;
            var item2 = tuple.length;
            var item3 = tuple.color;
            WriteCells(document, [100f - num, num], item3, false, [L(item), Duration2String2(item2)], null, 1);
        }
    }

    /// <summary>
    /// The holiday check comes first, so a holiday on a Saturday gets HolidayColor. Days that are
    /// neither get a transparent background.
    /// </summary>
    private static SKColor DayColor(DriverTimeline driverTimeline, DateTime day)
    {
        if (driverTimeline.IsHoliday(day))
        {
            return HolidayColor;
        }

        if (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday)
        {
            return WeekendColor;
        }

        return SKColors.Transparent;
    }

    /// <summary>
    /// Writes the heading cells in gray at three quarters of the normal font size. The first two
    /// cells are left-aligned and the rest right-aligned, each with its tooltip. Afterwards it
    /// restores the font, margin and color and draws a thin rule under the heading.
    /// </summary>
    private void WriteHeaderRow(Document document, float[] widths, string[] cells, string?[] toolTips)
    {
        document.BeginItem(true, true);
        var cursor = document.Cursor;
        cursor.Font = document.Reporter.Fonts.GetFont(FontFamily, FontNormal.Size * 0.75f);
        cursor.ForeColor = SKColors.Gray;
        cursor.Margin = CellMargin;
        for (var i = 0; i < cells.Length; i++)
        {
            cursor.Write(cells[i], null, widths[i], i < 2 ? Align.Left : Align.Right).WithToolTip(toolTips[i]);
        }

        cursor.Font = FontSmall;
        cursor.Margin = new Margin();
        cursor.ForeColor = SKColors.Black;
        cursor.NewLine();
        cursor.WriteLineItem(0.25f.MM());
    }

    /// <summary>
    /// Writes one line of cells. Each cell takes its color from colors by index, or black when
    /// colors is null or too short. Cells before cursorColumnsSplit are left-aligned, and the rest
    /// right-aligned.
    /// </summary>
    private void WriteCells(
        Document document,
        float[] widths,
        SKColor background,
        bool bold,
        string[] cells,
        SKColor[]? colors = null,
        int cursorColumnsSplit = 2)
    {
        document.BeginItem(true, true);
        var cursor = document.Cursor;
        cursor.Font = bold ? FontBold : FontSmall;
        cursor.BackColor = background;
        cursor.Margin = CellMargin;
        for (var i = 0; i < cells.Length; i++)
        {
            cursor.ForeColor = ((colors != null && i < colors.Length) ? colors[i] : SKColors.Black);
            cursor.Write(cells[i], null, widths[i], i < cursorColumnsSplit ? Align.Left : Align.Right);
        }

        // Resets the margin, colors and background so that the next write on this cursor does not
        // inherit the row styling.
        cursor.Margin = new Margin();
        cursor.ForeColor = SKColors.Black;
        cursor.BackColor = SKColors.Transparent;
        cursor.WriteLine("");
    }

    private void WriteCaption(Document document, string caption)
    {
        document.BeginItem(true, true);
        var cursor = document.Cursor;
        cursor.Font = FontSmall;
        cursor.ForeColor = SKColors.SteelBlue;
        cursor.WriteLine(caption, null, 100);
        cursor.ForeColor = SKColors.Black;
    }

    /// <summary>
    /// Builds the caption from the names of the daily and weekly regulations in effect during the
    /// first minute after the UTC instant day. A period without a name gives the unknown-regulation
    /// text.
    /// </summary>
    private string RegulationsCaption(DriverTimeline driverTimeline, DateTime day)
    {
        return LocRegulations.GetText(Language, new List<bbLocParam>
        {
            bbLocParam.Text(RegulationName(RegulationGroup.CalendarDay)),
            bbLocParam.Text(RegulationName(RegulationGroup.CalendarWeek))
        });

        string RegulationName(RegulationGroup group)
        {
            var regulationPeriod = driverTimeline.RegulationPeriods(group, day, day.AddMinutes(1.0)).FirstOrDefault();
            if (!string.IsNullOrEmpty(regulationPeriod.RegulationName))
            {
                return locMessages.LocalizeNormName(regulationPeriod.RegulationName, Language);
            }

            return L(LocRegulationUnknown);
        }
    }

    /// <summary>
    /// Adds src into the running total: all summary durations are summed, shift and excess lengths
    /// are summed, and the excessive flag is ORed. One excessive shift therefore marks the whole
    /// total as excessive.
    /// </summary>
    private static void AddRow(DriverBuffer dst, DriverBuffer src)
    {
        AddSummary(dst.Summary, src.Summary);
        dst.ShiftLength = dst.ShiftLength + src.ShiftLength;
        dst.ExcessLength = dst.ExcessLength + src.ExcessLength;
        dst.ShiftExcessive = dst.ShiftExcessive | src.ShiftExcessive;
    }

    /// <summary>
    /// Adds every summary duration field into dst. The Raw source is sticky: once any added summary
    /// is Raw, dst stays Raw, because nothing here sets it back.
    /// </summary>
    private static void AddSummary(WorkSummary dst, WorkSummary src)
    {
        if (src.ActivitySource == ActivitySource.Raw)
        {
            dst.ActivitySource = ActivitySource.Raw;
        }
        dst.ShortBreaks += src.ShortBreaks;
        dst.NotWorkedAvailability += src.NotWorkedAvailability;
        dst.NotWorkedBreaks += src.NotWorkedBreaks;
        dst.NotWorkedRest += src.NotWorkedRest;
        dst.NotWorkedOther += src.NotWorkedOther;
        dst.Driving += src.Driving;
        dst.OtherWork += src.OtherWork;
        dst.Availability += src.Availability;
        dst.Breaks += src.Breaks;
        dst.SafetyBreaks += src.SafetyBreaks;
        dst.Worked += src.Worked;
        dst.WorkedAtNight += src.WorkedAtNight;
        dst.WorkedSaturday += src.WorkedSaturday;
        dst.WorkedSunday += src.WorkedSunday;
        dst.WorkedOnHoliday += src.WorkedOnHoliday;
        dst.Vacation += src.Vacation;
        dst.SickLeave += src.SickLeave;
    }

    /// <summary>
    /// Converts the UTC time to local time with LOC, then joins two Culture-formatted renderings of
    /// that local time with a space.
    /// </summary>
    private string DateTimeText(DateTime utcTime)
    {
        var localTime = LOC(utcTime);
        return localTime.ToString("", Culture) + " " + localTime.ToString("", Culture);
    }

    /// <summary>
    /// With showZero false, zero and negative durations give an empty cell. With showZero true,
    /// every value is formatted, which the total row uses.
    /// </summary>
    internal static string Duration2String(TimeSpan value, bool showZero)
    {
        if (!showZero)
        {
            return Duration2String(value);
        }

        return Duration2String2(value);
    }

    /// <summary>
    /// Examples: zero gives "", minus five minutes gives "", and 90 minutes gives "1:30".
    /// </summary>
    private static string Duration2String(TimeSpan ts)
    {
        if (!(ts <= TimeSpan.Zero))
        {
            return Duration2String2(ts);
        }

        return "";
    }

    private static string Duration2String2(TimeSpan ts)
    {
        // Hours are the total hours truncated and are not wrapped at 24, and minutes are two
        // digits. So 26 h 5 min gives "26:05", and 45 minutes gives "0:45".
        return $"{(int)ts.TotalHours}:{ts.Minutes:00}";
    }

    /// <summary>
    /// Holds one row's figures, or a driver's running total. ShiftLength, ExcessLength and
    /// ShiftExcessive are set only by WriteShiftRows, so in day mode they stay zero and false.
    /// </summary>
    private sealed class DriverBuffer
    {
        public WorkSummary Summary { get; } = new();

        public TimeSpan ShiftLength { get; set; }

        public TimeSpan ExcessLength { get; set; }

        public bool ShiftExcessive { get; set; }
    }
}
