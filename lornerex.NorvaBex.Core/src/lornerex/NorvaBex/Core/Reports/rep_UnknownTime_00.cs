/*
 * Builds a report of unknown-activity periods for one or more drivers inside a chosen time window.
 * Each driver is listed with the neighbouring evidence before and after every period. Build shows
 * only a parameter front page until both dates and the base parameters are ready. Otherwise it
 * loads each driver through ReadDriverData, which keeps the evaluation's undocumented periods that
 * overlap the window and reach the minimum length. It then renders a summary table and a
 * per-driver table of gaps. Clicks go through OnItemClick, which edits parameters or records a
 * driver in m_forceReevaluationDrivers so the next load forces re-evaluation.
 */
using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.ReporterEngine;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Interface;
using lornerex.NorvaBex.Reports;
using lornerex.NorvaBex.Reports.Data;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace lornerex.NorvaBex.Core.Reports;

public class rep_UnknownTime_00 : rep_Base
{
    #region === Locs ===

    /// <summary>
    /// Keys follow the pattern "rep_UnknownTime_00.&lt;Group&gt;.&lt;Name&gt;". This entry and
    /// LOC_ParamMinGap are internal rather than private, so they are reachable outside this class.
    /// </summary>
    internal static readonly bbLoc LOC_ParamName = new("rep_UnknownTime_00.Param.Name", "Time of Unknown Activity", bbLocalizationPriority.High, "Vozidlo – Jezdec – Neznámé");
    static readonly bbLoc LOC_ParamDescription = new("rep_UnknownTime_00.Param.Description", "There are time periods with unknown activity. The driver is responsible for this. These periods were not in favor of the driver.", bbLocalizationPriority.High, "Tyto časy jsou bez činnosti. Za to je zodpovědní účetní.");
    internal static readonly bbLoc LOC_ParamMinGap = new("rep_UnknownTime_00.Param.MinGapMinutes", "Exclude unknown gaps shorter than", bbLocalizationPriority.High, "Ignorovat neznámé mezery kratší než");
    static readonly bbLoc LOC_ThFrom = new("rep_UnknownTime_00.Th.From", "From", bbLocalizationPriority.High, "Od");
    static readonly bbLoc LOC_ThTo = new("rep_UnknownTime_00.Th.To", "Until", bbLocalizationPriority.High, "Do");
    static readonly bbLoc LOC_ThDuration = new("rep_UnknownTime_00.Th.Duration", "Duration", bbLocalizationPriority.High, "Trvání");
    static readonly bbLoc LOC_ThLastDocument = new("rep_UnknownTime_00.Th.LastDocument", "Last download", bbLocalizationPriority.High, "Poslední stažení");
    static readonly bbLoc LOC_ThBefore = new("rep_UnknownTime_00.Th.Before", "Before", bbLocalizationPriority.High, "Před");
    static readonly bbLoc LOC_ThAfter = new("rep_UnknownTime_00.Th.After", "After", bbLocalizationPriority.High, "Po");
    static readonly bbLoc LOC_ThDriver = new("rep_UnknownTime_00.Th.Driver", "Driver", bbLocalizationPriority.High, "Jezdec");
    static readonly bbLoc LOC_ThGaps = new("rep_UnknownTime_00.Th.Gaps", "Gaps", bbLocalizationPriority.High, "Mezery");
    static readonly bbLoc LOC_ThTotal = new("rep_UnknownTime_00.Th.Total", "Total", bbLocalizationPriority.High, "Celkem");
    static readonly bbLoc LOC_ThLongest = new("rep_UnknownTime_00.Th.Longest", "Longest", bbLocalizationPriority.High, "Nejdelší");
    static readonly bbLoc LOC_ThLastDownload = new("rep_UnknownTime_00.Th.LastDownload", "Last download", bbLocalizationPriority.High, "Poslední stažení");
    static readonly bbLoc LOC_DivRecords = new("rep_UnknownTime_00.Div.Records", "Unknown periods", bbLocalizationPriority.High, "Nezdokumentované časy");
    static readonly bbLoc LOC_MsgNoDataHint = new("rep_UnknownTime_00.Msg.NoDataHint", "The driver does not have unknown periods during the interval. Try different setting or different period.", bbLocalizationPriority.High, "Jezdec nemá nezdokumentované časy během intervalu. Zkuste jiné nastavení nebo jiný časový interval");
    /// <summary>
    /// The {0} placeholder is filled with the driver's formatted evaluation end time in
    /// Build_DriverOwnData. That happens only when the evaluation ends before the requested window
    /// does.
    /// </summary>
    static readonly bbLoc LOC_MsgEvaluatedUntil = new("rep_UnknownTime_00.Msg.EvaluatedUntil", "Evaluated until {0}", bbLocalizationPriority.High, "Vyhodnoceno do {0}");
    /// <summary>
    /// Shown in red when the card was never downloaded or the last download is older than
    /// MIN_EMPLOYMENT_GAP_DAYS.
    /// </summary>
    static readonly bbLoc LOC_MsgEmploymentBreak = new("rep_UnknownTime_00.Msg.EmploymentBreak", "Card not downloaded for more than 28 days", bbLocalizationPriority.High, "Karta nebyla stažena déle než 28 dní");
    static readonly bbLoc LOC_HintDocBefore = new( "rep_UnknownTime_00.Hint.DocumentBefore", "Click open driver data around the beginning of the unknown period. The current interval is tinted gray.", bbLocalizationPriority.High, "Kliknutím se otevřou data jezdce kolem začátku neznámého časového intervalu. Aktuální jsou zašedle." );
    static readonly bbLoc LOC_HintThBefore = new("rep_UnknownTime_00.Hint.ThBefore", "Document or activity before the unknown period", bbLocalizationPriority.High, "Dokument nebo činnost před neznámým časem");
    static readonly bbLoc LOC_HintThAfter = new("rep_UnknownTime_00.Hint.ThAfter", "Document or activity after the unknown period", bbLocalizationPriority.High, "Dokument nebo činnost po neznámém čase");
    static readonly bbLoc LOC_DocClickHint = new("rep_UnknownTime_00.Doc.ClickHint", "Click on the row for a list of documents or activities.", bbLocalizationPriority.High, "Kliknutím na řádek získáte seznam dokumentů nebo činností.");
    static readonly bbLoc LOC_ValEmploymentStart = new("rep_UnknownTime_00.Val.EmploymentStart", "Start of employment", bbLocalizationPriority.High, "Začátek zaměstnání");
    static readonly bbLoc LOC_ValEvaluationStart = new("rep_UnknownTime_00.Val.EvaluationStart", "Start of data", bbLocalizationPriority.High, "Začátek dat");
    static readonly bbLoc LOC_ActivityNone = new("rep_UnknownTime_00.Activity.None", "None", bbLocalizationPriority.High, "Žádné");
    static readonly bbLoc LOC_HintDocOpen = new( "rep_UnknownTime_00.Hint.DocumentOpen", "Click open driver data from the beginning of the unknown period. The current interval is tinted gray.", bbLocalizationPriority.High, "Kliknutím se otevřou data jezdce od začátku neznámého časového intervalu. Aktuální jsou zašedle." );
    static readonly bbLoc LOC_ActivityWorkShort = new("rep_UnknownTime_00.Activity.WorkShort", "Work", bbLocalizationPriority.High, "Práce");
    static readonly bbLoc LOC_ActivityDriveShort = new("rep_UnknownTime_00.Activity.DriveShort", "Drive", bbLocalizationPriority.High, "Jízda");
    static readonly bbLoc LOC_ActivityPassiveShort = new("rep_UnknownTime_00.Activity.PassiveShort", "Passive", bbLocalizationPriority.High, "Pasivní");
    static readonly bbLoc LOC_ActivityPauseShort = new("rep_UnknownTime_00.Activity.PauseShort", "Pause", bbLocalizationPriority.High, "Přestávka");
    static readonly bbLoc LOC_ActivityRestShort = new("rep_UnknownTime_00.Activity.RestShort", "Rest", bbLocalizationPriority.High, "Odpočinek");
    static readonly bbLoc LOC_DlgMinGap = new("rep_UnknownTime_00.Dlg.MinGap", "Minimum length of unknown gap", bbLocalizationPriority.High, "Minimální délka neznámé mezery");
    static readonly bbLoc LOC_ValNoExclusion = new("rep_UnknownTime_00.Val.NoExclusion", "Exclude none", bbLocalizationPriority.High, "Nevylučovat");
    static readonly bbLoc LOC_ValNoExclusionHint = new("rep_UnknownTime_00.Val.NoExclusionHint", "All unknown gaps are listed.", bbLocalizationPriority.High, "Zobrazí se všechny neznámé mezery.");
    /// <summary>
    /// Shared by MinGapText and MINUTES, which fill {0} with a plain integer string.
    /// </summary>
    static readonly bbLoc LOC_ValMinutes = new("rep_UnknownTime_00.Val.Minutes", "{0} min", bbLocalizationPriority.High, "{0} min");
    static readonly bbLoc LOC_ParamMinGapCustom = new("rep_UnknownTime_00.Param.MinGapCustom", "Custom…", bbLocalizationPriority.High, "Vlastní…");
    static readonly bbLoc LOC_ParamMinGapAsk = new("rep_UnknownTime_00.Param.MinGapAsk", "Min gap [min]", bbLocalizationPriority.High, "Min. mezera [min]");
    static readonly bbLoc LOC_ParamAllDrivers = new("rep_UnknownTime_00.Param.AllDrivers", "All drivers", bbLocalizationPriority.High, "Všechny jezdce");
    static readonly bbLoc LOC_ParamOnlyWithGaps = new("rep_UnknownTime_00.Param.OnlyWithGaps", "Only with unknown periods", bbLocalizationPriority.High, "Pouze s neznámými časy");
    static readonly bbLoc LOC_ParamOnlyWithGapsHint = new("rep_UnknownTime_00.Param.OnlyWithGapsHint", "Drivers without unknown periods are not listed.", bbLocalizationPriority.High, "Jezdci bez neznámých časů se nezobrazí.");
    static readonly bbLoc LOC_ParamAllDriversList = new("rep_UnknownTime_00.Param.AllDriversList", "All, also without unknown periods", bbLocalizationPriority.High, "Všichni, i bez neznámých časů");
    static readonly bbLoc LOC_ParamAllDriversListHint = new("rep_UnknownTime_00.Param.AllDriversListHint", "Drivers without unknown periods are listed too.", bbLocalizationPriority.High, "Zobrazí se i jezdci bez neznámých časů.");

    #endregion
    #region === Parameters ===

    /// <summary>
    /// Serves as both the parameter key and the click tag of its front-page row, so OnItemClick can
    /// route a click on that row to EditMinGap.
    /// </summary>
    public const string PRM_MIN_GAP = "MIN_GAP_MINUTES";
    /// <summary>
    /// Written with SetParam as a bool and read back with P_BOOL. Its row uses the same string as
    /// click tag.
    /// </summary>
    public const string PRM_ALL_DRIVERS = "ALL_DRIVERS";

    #endregion

    #region === Report info ===

    /// <summary>
    /// Declares the report's identity, sort order, localized texts and the parameters it accepts,
    /// each with a string default. The min-gap default "5" matches DEFAULT_MIN_GAP_MINUTES.
    /// </summary>
    public override ReportInfo GetReportInfo( string? language = null )
    {
        ReportInfo ri = new ReportInfo();
        ri.ID = rep.rep_UnknownTime_00;
        GRP_PRACOVNI_DOBA( ri, language );
        ri.SortOrder = 10;
        ri.Name = LOC_ParamName.GetText( language );
        ri.Description = LOC_ParamDescription.GetText( language );
        ri.Parameters.Add( new ReportParam { Name = PRM_TIME_ZONE, Description = "Time zone", ParseType = ReportParamParseType.String, Value = "" } );
        ri.Parameters.Add( new ReportParam { Name = PRM_LANGUAGE, Description = "Language", ParseType = ReportParamParseType.String, Value = "" } );
        ri.Parameters.Add( new ReportParam { Name = PRM_DRIVERS, Description = "Drivers", ParseType = ReportParamParseType.String, Value = "" } );
        ri.Parameters.Add( new ReportParam { Name = PRM_FROM_DATE, Description = "From date", ParseType = ReportParamParseType.Date, Value = "" } );
        ri.Parameters.Add( new ReportParam { Name = PRM_TO_DATE, Description = "To date", ParseType = ReportParamParseType.Date, Value = "" } );
        ri.Parameters.Add( new ReportParam { Name = PRM_DRIVERS_LAYOUT, Description = "Drivers layout", ParseType = ReportParamParseType.Enumeration, Value = "0" } );
        ri.Parameters.Add( new ReportParam { Name = PRM_DOCUMENT_LAYOUT, Description = "Document layout", ParseType = ReportParamParseType.Enumeration, Value = "0" } );
        ri.Parameters.Add( new ReportParam { Name = PRM_HEADER, Description = "Header", ParseType = ReportParamParseType.String, Value = HEADER_PERSONAL_DATA } );
        ri.Parameters.Add( new ReportParam { Name = PRM_MIN_GAP, Description = "Min gap [min]", ParseType = ReportParamParseType.Int, Value = "5" } );
        ri.Parameters.Add( new ReportParam { Name = PRM_ALL_DRIVERS, Description = "All drivers", ParseType = ReportParamParseType.Enumeration, Value = "0" } );
        return ri;
    }

    #endregion

    #region === Build ===

    /// <summary>
    /// ParamsRefresh runs first so m_minGapMinutes and m_allDrivers match the current parameters
    /// before either page is rendered.
    /// </summary>
    public override async Task Build( Reporter reporter )
    {
        ParamsRefresh();

        // The window is computed only when both dates are filled. Otherwise m_timeBegin and
        // m_timeEnd keep whatever they held before.
        bool isPrepared = P_FILLED( PRM_FROM_DATE ) && P_FILLED( PRM_TO_DATE );
        if (isPrepared)
        {
            m_timeBegin = P_UTC_TIME_BEGIN();
            m_timeEnd = P_UTC_TIME_END();
        }

        // Either missing dates or unprepared base parameters lead to the front page alone. The
        // update button is offered only when the dates are present.
        if (!isPrepared || !IsParamsPrepared)
        {
            IsParamsView = true;

            Document? frontPage = reporter.AddDocumentA4( TAG_CONTENT, 10f );
            frontPage.Name = L( LOC_ParamName );
            Cursor htCur = WriteParamsFrontPageHeader( frontPage, isPrepared );

            if (isPrepared)
                WriteUpdateButton( htCur );

            WriteFooter( frontPage, "Report - Time of Unknown Activity" );

            SetReportCaption( L( LOC_ParamName ), "{P1}", sensitive: false );
            return;
        }

        // The PerDocument layout produces one document per driver. Any other layout puts all
        // drivers into a single document.
        var drivers = await P_DRIVERS();
        if (P_DRIVERS_LAYOUT() == DriversLayout.PerDocument)
        {
            foreach (var driverID in drivers)
                await Build_Own_DOMAIN( reporter, new List<string> { driverID } );
        }
        else
            await Build_Own_DOMAIN( reporter, drivers );

        string title = L( LOC_ParamName );
        string description = await GetDriversDescriptionForCaption();
        SetReportCaption( title, description, sensitive: true );
    }

    /// <summary>
    /// Writes one clickable row per parameter, tagged with a click tag or parameter key. The
    /// interval row gets no value until the dates are filled. The cursor is returned so Build can
    /// append the update button below the rows.
    /// </summary>
    Cursor WriteParamsFrontPageHeader( Document doc, bool isPrepared )
    {
        Cursor c = WriteHeader( doc, CompanyName, L( LOC_ParamName ), false ).Cursor;
        c.Move( 0f, 4f );
        WriteTimeZoneParamRow( c );
        WriteParamRow( c, L( LOC_ParamInterval ), isPrepared ? FMT_INTERVAL( m_timeBegin, m_timeEnd ) : null, CLICK_INTERVAL, 0f, true, null );
        WriteParamRow( c, L( LOC_ParamDrivers ), DriversRowText(), CLICK_DRIVERS, 0f, false, null );
        WriteSectionParamRows( c, 0f );
        WriteParamRow( c, L( LOC_Header ), HeaderDetailText( P_HEADER() ), PRM_HEADER, 0f, false, null );
        return c;
    }

    /// <summary>
    /// Negative stored values are clamped to 0, and 0 keeps every gap. For example, -10 becomes 0,
    /// MinGapText shows "Exclude none", and the length test in ReadDriverData never drops an
    /// interval.
    /// </summary>
    void ParamsRefresh()
    {
        m_minGapMinutes = Math.Max( 0, P_INT( PRM_MIN_GAP, DEFAULT_MIN_GAP_MINUTES, false ) );
        m_allDrivers = P_BOOL( PRM_ALL_DRIVERS, false, false );
    }

    /// <summary>
    /// Refreshes the parameters first so the texts reflect current values. Each row's tag matches a
    /// branch in OnItemClick.
    /// </summary>
    public override void WriteSectionParamRows( Cursor c, float indentPercent = 0f )
    {
        ParamsRefresh();
        WriteParamRow( c, L( LOC_DriversLayout ), DriversLayoutText( P_DRIVERS_LAYOUT() ), CLICK_DRIVERS_LAYOUT, indentPercent, false, null );
        WriteParamRow( c, L( LOC_ParamAllDrivers ), AllDriversText(), PRM_ALL_DRIVERS, indentPercent, false, null );
        WriteParamRow( c, L( LOC_ParamMinGap ), MinGapText(), PRM_MIN_GAP, indentPercent, false, null );
    }

    /// <summary>
    /// For example, 0 gives the "Exclude none" text and 15 gives "15 min".
    /// </summary>
    string MinGapText()
    {
        if (m_minGapMinutes <= 0)
            return L( LOC_ValNoExclusion );

        return LOC_ValMinutes.GetText( Language, [ bbLocParam.Text( m_minGapMinutes.ToString() ) ] );
    }

    string AllDriversText()
    {
        if (!m_allDrivers)
            return L( LOC_ParamOnlyWithGaps );

        return L( LOC_ParamAllDriversList );
    }

    string MINUTES( int minutes )
        => LOC_ValMinutes.GetText( Language, [ bbLocParam.Text( minutes.ToString() ) ] );

    /// <summary>
    /// Loads the drivers one after another, reporting progress as the number already done out of
    /// the total. A failure of one driver becomes an error line, and the other drivers still load.
    /// Drivers for which the API returns no driver are dropped without a message.
    /// </summary>
    async Task Build_Own_DOMAIN( Reporter reporter, List<string> driverIDs )
    {
        List<DriverEvaluation> entries = new();
        List<string> driverErrors = new();

        int driverIndex = 0;
        foreach (var driverID in driverIDs)
        {
            driverIndex++;
            ReportProgress( $"{driverIndex}/{driverIDs.Count}", driverIndex - 1, driverIDs.Count );

            try
            {
                var item = await ReadDriverData( driverID );
                if (item is not null)
                    entries.Add( item );
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown so the whole build stops instead of being recorded as
                // one driver's error.
                throw;
            }
            catch (Exception x)
            {
                driverErrors.Add( $"{driverID}: {x.Message}" );
            }
        }

        // Unless all drivers were requested, drivers with no remaining gaps are hidden from both
        // the summary table and the detail sections.
        var visibleEntries = m_allDrivers ? entries : entries.Where( x => x.UnknownTimes.Count > 0 ).ToList();
        // True only when exactly one driver was requested, it loaded, and no error occurred; the
        // number of gaps does not matter. In that case the document is named after the driver, and
        // the summary table and the per-driver caption are left out.
        bool singleDriverWithoutRecords = driverIDs.Count == 1 && entries.Count == 1 && driverErrors.Count == 0;

        string caption;
        if (singleDriverWithoutRecords)
            caption = entries[ 0 ].Driver.PersonalInformation.FullName.ToString();
        else
            caption = await GetDriversDescriptionForCaption();

        Document? doc = reporter.AddDocumentA4( TAG_CONTENT, 10f );
        doc.Name = singleDriverWithoutRecords ? caption : L( LOC_ParamName );

        // The min-gap setting is always shown. The all-drivers and layout settings appear only in
        // the multi-driver case, and the time zone always comes last.
        List<(string Key, string? Value)> headerParams = new() {
                new( L( LOC_ParamMinGap ) + ": " + MinGapText(), null )
        };
        if (!singleDriverWithoutRecords)
        {
            headerParams.Add( new( L( LOC_ParamAllDrivers ) + ": " + AllDriversText(), null ) );
            headerParams.Add( new( L( LOC_DriversLayout ) + ": " + DriversLayoutText( P_DRIVERS_LAYOUT() ), null ) );
        }
        headerParams.Add( new( TIME_ZONE_SHORT( m_timeBegin ), null ) );

        var documentHeader = WriteTitleHeader( doc,
            CompanyName,
            L( LOC_ParamName ),
            caption,
            m_timeBegin,
            m_timeEnd,
            [ .. headerParams ] );
        documentHeader.Cursor.Move( 0f, 2f );
        documentHeader.Cursor.WriteLineItem();

        WriteFooter( doc, "Report - Time of Unknown Activity" );

        // Each failed driver gets its own red line above any table.
        foreach (var error in driverErrors)
        {
            doc.BeginItem();
            doc.Cursor.Font = FontSmall;
            doc.Cursor.ForeColor = SkiaSharp.SKColors.Red;
            doc.Cursor.WriteLine( "Error: " + error, width: 100f );
        }

        // The summary table needs the multi-driver case and at least one visible driver.
        if (!singleDriverWithoutRecords && visibleEntries.Count > 0)
            Build_DriversTable( doc, visibleEntries );

        bool isFirstDriver = true;
        foreach (var item in visibleEntries)
        {
            WriteDriverSeparator( doc, isFirstDriver );
            isFirstDriver = false;
            Build_DriverOwnData( doc, item, showDriverCaption: !singleDriverWithoutRecords );
        }

        // Covers both no driver having gaps and every driver failing or returning nothing.
        if (visibleEntries.Count == 0)
            WriteNoRecords( doc );

        // The click hint is always appended, and the colour is reset to black afterwards.
        doc.BeginItem();
        doc.Cursor.Font = FontSmall;
        doc.Cursor.ForeColor = SkiaSharp.SKColors.Gray;
        doc.Cursor.WriteLine( "" );
        doc.Cursor.WriteLine( L( LOC_DocClickHint ), width: 100f );
        doc.Cursor.ForeColor = SkiaSharp.SKColors.Black;
    }

    /// <summary>
    /// Threshold in days for the download warning. The comparison is strict, so exactly 28 days
    /// shows no warning.
    /// </summary>
    const double MIN_EMPLOYMENT_GAP_DAYS = 28.0;
    /// <summary>
    /// How far ahead or back Nearest and BeforeDoc search for a known activity when no document
    /// lies at the gap edge.
    /// </summary>
    static readonly TimeSpan UNKNOWN_GAP_EVIDENCE_RANGE = TimeSpan.FromDays( 31 );
    const int DEFAULT_MIN_GAP_MINUTES = 5;
    /// <summary>
    /// Allowed slack, in minutes, when matching documents and evaluation bounds to a gap edge.
    /// </summary>
    const int BEFORE_AFTER_EVIDENCE_TOLERANCE_MINUTES = 1;

    /// <summary>
    /// Requests data, documents and evaluation for the driver. HashSet.Remove returns true only
    /// when the identity was present, and it removes it. So a forced re-evaluation happens once per
    /// click, on the next load only.
    /// </summary>
    async Task<DriverEvaluation?> ReadDriverData( string driverID )
    {
        var response = await API.DriverLoad( new API_DriverLoad_Request {
            Token = Token,
            DriverIdentity = driverID,
            Data = true,
            Documents = true,
            Evaluation = true,
            ForceReevaluation = m_forceReevaluationDrivers.Remove( driverID ),
        } );

        if (response.Driver is not { } driver)
            return null;

        // The bounds are cast to DateTime and compared with the UTC window computed in Build.
        var evaluation = driver.Evaluation.UndocumentedPeriodsInternal;
        var rawUnknownTimes = new List<TimeInterval>();
        foreach (var item in evaluation.Items)
        {
            var rawBeg = (DateTime)item.TimeBegin;
            var rawEnd = (DateTime)item.TimeEnd;

            // Skips periods that end at or before the window start or begin at or after the window
            // end. Partial overlaps keep their full bounds. For example, with window 08:00–18:00,
            // a gap from 07:00 to 09:00 is kept as 07:00–09:00, while 06:00–08:00 is dropped.
            if (rawEnd <= m_timeBegin || rawBeg >= m_timeEnd)
                continue;

            // With the default of 5, a gap of 4 min 59 s is dropped and one of exactly 5 min is
            // kept.
            if ((rawEnd - rawBeg).TotalMinutes < m_minGapMinutes)
                continue;

            rawUnknownTimes.Add( new TimeInterval( rawBeg, rawEnd ) );
        }

        // The timeline is built only when at least one gap remains. When it is null, Nearest and
        // BeforeDoc return empty text except for the evaluation-start case.
        DriverTimeline? timeline = null;
        if (rawUnknownTimes.Count > 0)
            timeline = DriverTimeline.Create( driver, new DriverTimelineOptions() { ActivitySource = ActivitySource.Generated } );

        // Gaps are sorted by start time. TimeBegin and TimeEnd are the evaluation's own bounds,
        // not the requested window.
        return new DriverEvaluation()
        {
            Driver = driver,
            Timeline = timeline,
            UnknownTimes = rawUnknownTimes.OrderBy( x => x.From ).ToList(),
            TimeEnd = (DateTime)evaluation.TimeEnd,
            TimeBegin = (DateTime)evaluation.TimeBegin,
        };
    }
    /// <summary>
    /// Identities are added after a gap was documented through the UI and are removed by the next
    /// ReadDriverData for that identity.
    /// </summary>
    private readonly HashSet<string> m_forceReevaluationDrivers = new();

    /// <summary>
    /// Holds one loaded driver together with its filtered, sorted gaps and the evaluation bounds
    /// used for the edge checks.
    /// </summary>
    sealed class DriverEvaluation
    {
        public Driver Driver { get; init; } = null!;
        public DriverTimeline? Timeline { get; init; }
        public List<TimeInterval> UnknownTimes { get; init; } = new();
        public DateTime TimeEnd { get; init; }
        public DateTime TimeBegin { get; init; }

        /// <summary>
        /// Summed in ticks. For example, gaps of 1:30 and 0:45 give 2:15, which FORMAT prints as
        /// "2:15". Longest returns zero for an empty list instead of letting Max throw.
        /// </summary>
        public TimeSpan TotalDuration => new TimeSpan( UnknownTimes.Sum( static x => ( x.To - x.From ).Ticks ) );

        public TimeSpan Longest => UnknownTimes.Count == 0 ? TimeSpan.Zero : UnknownTimes.Max( static x => x.To - x.From );
    }

    /// <summary>
    /// Attached as the tag of a clickable gap row. It carries the gap bounds that OnItemClick
    /// passes to UI.DocumentDriverPeriod.
    /// </summary>
    sealed record TimeIntervalDocumentEntry( Driver Driver, DateTime TimeBegin, DateTime TimeEnd );

    #endregion

    #region === Parameters ===

    /// <summary>
    /// Offers 0, 5 and 60 minutes, the current value when it is none of those, and a custom entry.
    /// For example, a current value of 15 yields 0, 5, 60, 15 and custom. Returns false on cancel
    /// or a negative custom value, and otherwise stores the choice and returns true.
    /// </summary>
    async Task<bool> EditMinGap()
    {
        int minGapMinutes = Math.Max( 0, P_INT( PRM_MIN_GAP, DEFAULT_MIN_GAP_MINUTES, false ) );

        var layoutOptions = new List<ReportOption> {
            new(){ Key = "0", Text = L(LOC_ValNoExclusion), Description = L(LOC_ValNoExclusionHint) },
            new(){ Key = "5", Text = MINUTES( 5 ) },
            new(){ Key = "60", Text = MINUTES( 60 ) },
        };

        if (minGapMinutes != 0 && minGapMinutes != 5 && minGapMinutes != 60)
        {
            layoutOptions.Add( new() {
                Key = minGapMinutes.ToString( CultureInfo.InvariantCulture ),
                Text = MINUTES( minGapMinutes )
            } );
        }

        layoutOptions.Add( new() { Key = "custom", Text = L( LOC_ParamMinGapCustom ) } );

        // Option keys are invariant-culture integers, so the chosen key can be stored directly as
        // the parameter value.
        string? angle = await UI.PickOption(
            title: L( LOC_DlgMinGap ),
            options: layoutOptions,
            currentKey: minGapMinutes.ToString( CultureInfo.InvariantCulture ) );

        if (angle is null)
            return false;

        // Replaces the "custom" key with the entered number. Zero is accepted and means no
        // exclusion.
        if (angle == "custom")
        {
            int? custom = await UI.AskInt( L(LOC_ParamMinGapAsk), minGapMinutes );
            if (!custom.HasValue || custom.Value < 0)
                return false;
            angle = custom.Value.ToString( CultureInfo.InvariantCulture );
        }

        SetParam( PRM_MIN_GAP, angle );
        return true;
    }

    /// <summary>
    /// Routes on ctx.Name. Without a UI every click is ignored, including the ones the base class
    /// would handle.
    /// </summary>
    public override async Task<repClickResult> OnItemClick( repClickContext ctx )
    {
        string tag = ctx.Name;

        if (UI is null)
            return repClickResult.None;

        if (tag == CLICK_DRIVERS)
        {
            // The drivers parameter is a semicolon-separated list of identities; empty entries are
            // discarded.
            List<string> current = (P( PRM_DRIVERS ) ?? "").Split( ';', StringSplitOptions.RemoveEmptyEntries ).ToList();
            var drivers = await UI.PickDrivers( current );
            if (drivers == null)
                return repClickResult.None;

            // Drivers without an identity are stored as empty strings.
            SetParam( PRM_DRIVERS, drivers.Select( x => x.Identity ?? "" ) );
            return repClickResult.UpdateReport;
        }

        if (tag == PRM_MIN_GAP)
            return await EditMinGap() ? repClickResult.UpdateReport : repClickResult.None;

        if (tag == PRM_ALL_DRIVERS)
        {
            // The current choice is read straight from the parameter rather than from
            // m_allDrivers, which may not have been refreshed.
            var newValue = await UI.PickOption(
                title: L( LOC_ParamAllDrivers ),
                options: new List<ReportOption> {
                    new(){ Key = RPRM_NO, Text = L(LOC_ParamOnlyWithGaps), Description = L(LOC_ParamOnlyWithGapsHint) },
                    new(){ Key = RPRM_YES, Text = L(LOC_ParamAllDriversList), Description = L(LOC_ParamAllDriversListHint) },
                },
                currentKey: P_BOOL( PRM_ALL_DRIVERS, false, false ) ? RPRM_YES : RPRM_NO );

            if (newValue == null)
                return repClickResult.None;

            SetParam( PRM_ALL_DRIVERS, newValue == RPRM_YES );
            return repClickResult.UpdateReport;
        }

        // Only rows tagged with a TimeIntervalDocumentEntry react. The report is rebuilt only when
        // the UI reports that the period was documented, and that driver is then marked so the
        // next load forces re-evaluation.
        if (tag == TAG_CONTENT)
        {
            if (ctx.Tag is not TimeIntervalDocumentEntry entry)
                return repClickResult.None;

            if (!await UI.DocumentDriverPeriod( entry.Driver, entry.TimeBegin, entry.TimeEnd ))
                return repClickResult.None;

            m_forceReevaluationDrivers.Add( entry.Driver.Identity ?? "" );
            return repClickResult.UpdateReport;
        }

        return await base.OnItemClick( ctx );
    }
    #endregion

    #region === Build report ===

    /// <summary>
    /// The UTC start of the requested window, set in Build and used for gap filtering.
    /// </summary>
    DateTime m_timeBegin;

    /// <summary>
    /// The UTC end of the window. It is also compared with each evaluation end to decide whether to
    /// show the "Evaluated until" note.
    /// </summary>
    DateTime m_timeEnd;

    /// <summary>
    /// Always 0 or more after ParamsRefresh.
    /// </summary>
    int m_minGapMinutes;

    /// <summary>
    /// When false, drivers without gaps are hidden.
    /// </summary>
    bool m_allDrivers;

    /// <summary>
    /// Five columns whose widths add up to 100: driver, gap count, total, longest and last
    /// download. Total and Longest stay blank for drivers with no gaps, which appear only when all
    /// drivers are listed.
    /// </summary>
    void Build_DriversTable( Document doc, List<DriverEvaluation> drivers )
    {
        float[] widths = new float[] { 34f, 10f, 16f, 16f, 24f };
        Align[] alignments = new Align[] { Align.Left, Align.Right, Align.Right, Align.Right, Align.Right };

        doc.BeginItem();
        var cur = doc.Cursor;
        cur.Font = FontBold;
        cur.ForeColor = SkiaSharp.SKColors.Black;
        cur.WriteLine( L( LOC_DivRecords ), width: 100f );

        Build_DriversRow( doc, widths, alignments, SkiaSharp.SKColors.Gray,
            L( LOC_ThDriver ),
            L( LOC_ThGaps ),
            L( LOC_ThTotal ),
            L( LOC_ThLongest ),
            L( LOC_ThLastDownload ) );
        doc.Cursor.NewLine();
        doc.Cursor.WriteLineItem( widthMm: 0.25f );

        foreach (var item in drivers)
        {
            Build_DriversRow( doc, widths, alignments, SkiaSharp.SKColors.Black,
                item.Driver.PersonalInformation.FullName.ToString(),
                item.UnknownTimes.Count.ToString(),
                item.UnknownTimes.Count > 0 ? FORMAT( item.TotalDuration ) : "",
                item.UnknownTimes.Count > 0 ? FORMAT( item.Longest ) : "",
                FMT( item.Driver.Evaluation.Overview.LastCardDownload, DateTimeFmt.TwoLines ) );

        }

        doc.BeginItem();
        cur = doc.Cursor;
        cur.WriteLine( "" );
    }

    /// <summary>
    /// Writes the driver line with the employment range, an optional evaluated-until note, and the
    /// last download with its warning. It then writes either the no-data hint or the gap table.
    /// </summary>
    void Build_DriverOwnData( Document doc, DriverEvaluation item, bool showDriverCaption = true )
    {
        Driver driver = item.Driver;

        doc.BeginItem();
        Cursor c = doc.Cursor;

        if (showDriverCaption)
        {
            c.Font = FontBold;
            c.ForeColor = SkiaSharp.SKColors.Black;
            c.Write( driver.PersonalInformation.FullName.ToString() );
            c.Write( " " );
        }

        c.Font = FontSmall;
        c.ForeColor = SkiaSharp.SKColors.Gray;
        c.Write( this.EmploymentRangeText( driver ) );
        c.WriteLine( "" );

        var lastDownload = driver.Evaluation.Overview.LastCardDownload;

        doc.BeginItem();
        c = doc.Cursor;
        c.Font = FontSmall;
        c.ForeColor = SkiaSharp.SKColors.Gray;
        if (item.TimeEnd < m_timeEnd)
            c.WriteLine( LOC_MsgEvaluatedUntil.GetText( Language, [ bbLocParam.Text( FMT( item.TimeEnd, DateTimeFmt.Full ) ) ] ), width: 100f );

        c.Write( L( LOC_ThLastDocument ) + ": " );
        c.Write( lastDownload > DateTime.MinValue ? FMT( lastDownload, DateTimeFmt.Full ) : TEXT_EMPTY );

        // DateTime.MinValue stands for no download. Age is measured from the current UTC time, so
        // a download 29 days ago shows the warning.
        if (lastDownload == DateTime.MinValue || ( DateTime.UtcNow - lastDownload ).TotalDays > MIN_EMPLOYMENT_GAP_DAYS)
        {
            c.ForeColor = SkiaSharp.SKColors.Red;
            c.Write( "⚠ " + L( LOC_MsgEmploymentBreak ) );
        }

        c.ForeColor = SkiaSharp.SKColors.Black;
        c.WriteLine( "" );

        if (item.UnknownTimes.Count == 0)
        {
            doc.BeginItem();
            doc.Cursor.Font = FontSmall;
            doc.Cursor.WriteLine( L( LOC_MsgNoDataHint ), width: 100f );
            return;
        }

        // Widths add up to 100. Only the Before and After headers get tooltips.
        float[] widths = new float[] { 16f, 16f, 12f, 28f, 28f };
        Align[] alignments = new Align[] { Align.Left, Align.Left, Align.Right, Align.Left, Align.Left };

        Build_DriversRow( doc, widths, alignments, SkiaSharp.SKColors.Gray,
            new[] { L( LOC_ThFrom ), L( LOC_ThTo ), L( LOC_ThDuration ), L( LOC_ThBefore ), L( LOC_ThAfter ) },
            new string?[] { null, null, null, L( LOC_HintThBefore ), L( LOC_HintThAfter ) } );
        doc.Cursor.NewLine();
        doc.Cursor.WriteLineItem( widthMm: 0.25f );

        // One minute, the same as BEFORE_AFTER_EVIDENCE_TOLERANCE_MINUTES.
        TimeSpan tolerance = TimeSpan.FromMinutes( 1 );
        foreach (var item2 in item.UnknownTimes)
        {
            // A gap reaching to within one minute of the evaluation end counts as still open. Such
            // a row is drawn grey, its After cell reads "None", and it gets the open-from-start
            // tooltip. For example, with an evaluation end of 12:00, a gap ending at 11:59:30
            // qualifies.
            bool atEnd = item2.To >= item.TimeEnd - tolerance;
            var rowItem = Build_DriversRow( doc, widths, alignments,
                atEnd ? SkiaSharp.SKColors.Gray : SkiaSharp.SKColors.Black,
                new[] {
                    FMT( item2.From, DateTimeFmt.Full ),
                    FMT( item2.To, DateTimeFmt.Full ),
                    FORMAT( item2.To - item2.From ),
                    Nearest( item, item2.From ),
                    atEnd ? L( LOC_ActivityNone ) : BeforeDoc( item, item2.To ),
                } );

            // Rows are made clickable only when a UI exists to handle the click.
            if (UI is not null)
                rowItem.WithActive( TAG_CONTENT, new TimeIntervalDocumentEntry( driver, item2.From, item2.To ) )
                    .WithToolTip( L( atEnd ? LOC_HintDocOpen : LOC_HintDocBefore ) );
        }

        doc.BeginItem();
        doc.Cursor.WriteLine( "" );
    }

    #endregion

    #region === Documents === (nearest)

    /// <summary>
    /// Produces the Before cell. It first checks the evaluation start, then a document ending at
    /// the gap start, then the latest known activity in the preceding 31 days, and returns empty
    /// text when none applies.
    /// </summary>
    string Nearest( DriverEvaluation item, DateTime time )
    {
        TimeSpan tolerance = TimeSpan.FromMinutes( BEFORE_AFTER_EVIDENCE_TOLERANCE_MINUTES );
        // For a gap starting within one minute of the evaluation begin, employment start is named
        // when it is known and not earlier than time minus one minute. For example, with time
        // 08:00, an employment start of 07:59:30 gives "Start of employment", while 07:00 gives
        // "Start of data".
        if (time <= item.TimeBegin + tolerance)
        {
            DateTime? employmentStart = item.Driver.CompanyInformation.EmploymentStartDate;
            if (!employmentStart.HasValue || employmentStart.Value < time - tolerance)
                return L( LOC_ValEvaluationStart );
            return L( LOC_ValEmploymentStart );
        }

        if (item.Timeline is null)
            return "";

        // Matches a document whose end lies within one minute either side of the gap start, and
        // takes the first match.
        var nearDoc = item.Timeline.Documents( time - tolerance, time + tolerance )
            .Where( x => x.To >= time - tolerance && x.To <= time + tolerance )
            .Select( x => (DocumentInterval?)x ).FirstOrDefault();
        if (nearDoc != null)
            return global::lornerex.NorvaBex.API.Localization.locDocuments.GetText( nearDoc.Value.Type, Language );

        // Unknown activities are ignored. Ordering by end and taking the last picks the activity
        // that finished latest before the gap. Its end minus one minute is passed on so the state
        // lookup falls inside that activity.
        var prevActivity = item.Timeline.Activities( time - UNKNOWN_GAP_EVIDENCE_RANGE, time )
            .Where( x => x.Type != WorkActivity.Unknown )
            .OrderBy( x => x.To ).Select( x => (ActivityInterval?)x ).LastOrDefault();
        if (prevActivity == null)
            return "";

        return BeforeDateText( item.Timeline, prevActivity.Value.Type, prevActivity.Value.To - tolerance );
    }

    /// <summary>
    /// Mirrors Nearest for the After cell. It looks for a document starting within one minute of
    /// the gap end, else the earliest known activity starting within the next 31 days, and returns
    /// empty text without a timeline.
    /// </summary>
    string BeforeDoc( DriverEvaluation item, DateTime time )
    {
        if (item.Timeline is null)
            return "";

        TimeSpan tolerance = TimeSpan.FromMinutes( BEFORE_AFTER_EVIDENCE_TOLERANCE_MINUTES );
        var near = item.Timeline.Documents( time - tolerance, time + tolerance ).Where( x => x.From >= time - tolerance && x.From <= time + tolerance ).Select( x => (DocumentInterval?)x ).FirstOrDefault();
        if (near != null)
            return global::lornerex.NorvaBex.API.Localization.locDocuments.GetText( near.Value.Type, Language );

        var nextActivity = item.Timeline.Activities( time, time + UNKNOWN_GAP_EVIDENCE_RANGE ).Where( x => x.Type != WorkActivity.Unknown ).OrderBy( x => x.From ).Select( x => (ActivityInterval?)x ).FirstOrDefault();
        if (nextActivity == null)
            return "";

        return BeforeDateText( item.Timeline, nextActivity.Value.Type, nextActivity.Value.From );
    }

    /// <summary>
    /// Joins the activity label and the two-letter country code with " - " only when both are
    /// present. A nation of 0 or no state yields the label alone, and an unlisted activity type can
    /// leave just the code.
    /// </summary>
    string BeforeDateText( DriverTimeline timeline, WorkActivity activity, DateTime time )
    {
        string label = ActivityText( activity );
        // Takes the first state found in the one-minute window starting at the given time.
        var stateInterval = timeline.States( time, time.AddMinutes( 1 ) ).Select( x => (StateInterval?)x ).FirstOrDefault();
        string nation = stateInterval == null || stateInterval.Value.Nation == 0 ? "" : stateInterval.Value.Nation.ToAlpha2Code();
        return label + (label.Length > 0 && nation.Length > 0 ? " - " : "") + nation;
    }

    /// <summary>
    /// Types not listed, including Unknown, map to empty text.
    /// </summary>
    string ActivityText( WorkActivity type )
        => type switch {
            WorkActivity.ActiveWork => L( LOC_ActivityWorkShort ),
            WorkActivity.Driving => L( LOC_ActivityDriveShort ),
            WorkActivity.PassiveWork => L( LOC_ActivityPassiveShort ),
            WorkActivity.Availability => L( LOC_ActivityPauseShort ),
            WorkActivity.Rest => L( LOC_ActivityRestShort ),
            _ => ""
        };

    /// <summary>
    /// Under a day the result is "h:mm" with unpadded hours, for example 95 minutes gives "1:35".
    /// From one day on, whole days come first, for example 26 h 5 min gives "1 d 02:05".
    /// </summary>
    static string FORMAT( TimeSpan span )
    {
        if (span.TotalDays >= 1)
            return $"{ (int)span.TotalDays } d { span.Hours:00}:{ span.Minutes:00}";

        return $"{span.Hours}:{span.Minutes:00}";
    }

    #endregion

    #region === Drawing ===

    /// <summary>
    /// A new margin value is created on each access.
    /// </summary>
    static Margin MOC_BOLD_MARGIN => new( 0.8f, 0f );
    /// <summary>
    /// Convenience overload for rows without tooltips.
    /// </summary>
    Item Build_DriversRow( Document doc, float[] widths, Align[] alignments, SkiaSharp.SKColor color, params string[] cells )
        => Build_DriversRow( doc, widths, alignments, color, cells, null );

    /// <summary>
    /// The widths and alignments arrays need at least as many entries as cells. Tooltips apply by
    /// cell index, and a missing or shorter array leaves the remaining cells without one. Margin
    /// and colour are reset after writing, and the returned item lets callers attach click tags and
    /// tooltips.
    /// </summary>
    Item Build_DriversRow( Document doc, float[] widths, Align[] alignments, SkiaSharp.SKColor color, string[] cells, string?[]? toolTips )
    {
        Item result = doc.BeginItem();
        var cur = doc.Cursor;
        cur.Font = FontSmall;
        cur.ForeColor = color;
        cur.Margin = MOC_BOLD_MARGIN;
        for (int i = 0; i < cells.Length; i++)
        {
            var text = cur.Write( cells[ i ], width: widths[ i ], align: alignments[ i ] );
            if (toolTips != null && i < toolTips.Length)
                text.WithToolTip( toolTips[ i ] );
        }
        cur.Margin = new Margin();
        cur.ForeColor = SkiaSharp.SKColors.Black;
        cur.WriteLine( "" );
        return result;
    }
    #endregion
}
