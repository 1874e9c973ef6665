/*
 * Builds a PDF-style driver evaluation report: for each selected driver, it lists the regulation
 * violations, and optionally warnings, found in the chosen period. GetReportInfo declares the
 * parameters and their defaults. Build first shows a parameter view until both period bounds are
 * filled and the parameters are prepared; after that it loads the drivers and calls BuildDocument,
 * once for all of them or once per driver. BuildDocument loads each driver through the API, writes
 * a shared header, any load failures and, for several drivers, an overview table, then calls
 * WriteDriver for each driver. WriteDriver uses CollectFindings to filter evaluation messages and
 * then writes the summary, the findings in the chosen order, the briefing and the signature lines.
 * Build must set timeBegin, timeEnd, showComments and regulations before these writers run,
 * because every one of them reads these fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using lornerex.App.Localization;
using lornerex.App.ReporterEngine;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.API.Localization;
using lornerex.NorvaBex.Reports;
using lornerex.NorvaBex.Reports.Data;
using SkiaSharp;

namespace lornerex.NorvaBex.Core.Reports
{

  /// <summary>
  /// Vyhodnocení řidičů za období — pro každého řidiče seznam porušení a varování
  /// z vyhodnocení vybraných regulací.
  /// </summary>
  public class rep_DriverEvaluation : rep_Base
  {
    /// <summary>
    /// Display name of the report; used as the report name in GetReportInfo and as the document
    /// name and caption in Build and BuildDocument.
    /// </summary>
    internal static readonly bbLoc locName = new bbLoc()
    {
      cs= "Vyhodnocení řidičů za období",
      en= "Driver evaluation",
      it= "Valutazione dei conducenti",
    };

    /// <summary>
    /// Returned as the report description by GetReportInfo.
    /// </summary>
    private static readonly bbLoc locDescription = new bbLoc()
    {
      cs= "Vyhodnocení řidičů za období pro společnost, její autodopravce a některé další.",
      en= "Driver evaluation by MishmashDB",
      it= "Driver evaluation by MishmashDB",
    };

    internal static readonly bbLoc locLicensedOperation = new bbLoc()
    {
      cs= "Licencí oprávněný provoz",      
      it= "Licencí oprávněný provoz",
      en= "Licencí oprávněný provoz",
    };

    /// <summary>
    /// Label shared by the comments parameter row, its picker dialog title and the header row that
    /// appears when comments are on.
    /// </summary>
    internal static readonly bbLoc locComments = new bbLoc()
    {
      cs= "Komentáře",
      en= "Comments",      
      it= "Commenti",
    };

    /// <summary>
    /// Put before each message comment in WriteFinding, joined with SEPARATOR.
    /// </summary>
    private static readonly bbLoc locCommentPrefix = new bbLoc()
    {
      cs= "Komentář",
      en= "Comment",      
      it= "Comment",
    };

    /// <summary>
    /// Title of the driver's signature block; written whenever PRM_STATEMENTS is not NONE.
    /// </summary>
    private static readonly bbLoc locSignatureDriver = new bbLoc()
    {
      cs= "Podpis řidiče",
      en= "Driver's signature",      
      it= "Driver's signature",
    };

    /// <summary>
    /// Title of the second signature block; written only when PRM_STATEMENTS resolves to BOTH.
    /// </summary>
    private static readonly bbLoc locSignatureChecker = new bbLoc()
    {
      cs= "Kontrolu provedl",
      en= "Check performed by",      
      it= "Check performed by",
    };

    /// <summary>
    /// Assigned to ReportInfo.ID in GetReportInfo.
    /// </summary>
    private const string REPORT_ID= "report Vyhodnocení řidiče - ";

    private static readonly bbLoc locMessageTypes = new bbLoc()
    {
      cs= "Typy zpráv",
      en= "Message types",      
      it= "Message types",
    };

    /// <summary>
    /// Option text for TYPES_ERRORS in the PRM_TYPES picker; it is also shown in the header and
    /// parameter rows when warnings are excluded.
    /// </summary>
    private static readonly bbLoc locTypesErrors = new bbLoc()
    {
      cs= "Pouze porušení",
      en= "Violations only",      
      it= "Violations only",
    };

    private static readonly bbLoc locTypesErrorsInfo = new bbLoc()
    {
      cs= "Zobrazí se pouze porušení regulací.",
      en= "Only regulation violations are shown.",      
      it= "Only regulation violations are shown.",
    };

    /// <summary>
    /// Option text for TYPES_WARNINGS; shown when IncludeWarnings returns true.
    /// </summary>
    private static readonly bbLoc locTypesWarnings = new bbLoc()
    {
      cs= "Porušení i varování",
      en= "Violations and warnings",      
      it= "Violations and warnings",
    };

    private static readonly bbLoc locTypesWarningsInfo = new bbLoc()
    {
      cs= "Zobrazí se porušení regulací i varování.",
      en= "Regulation violations and warnings are shown.",      
      it= "Regulation violations and warnings are shown.",
    };

    private static readonly bbLoc locMessageState = new bbLoc()
    {
      cs= "Stav zpráv",
      en= "State of the message",      
      it= "State of the message",
    };

    /// <summary>
    /// Option texts for the three PRM_STATE values, each paired with the info text that follows it
    /// in the PickOption dialog.
    /// </summary>
    private static readonly bbLoc locStateAll = new bbLoc()
    {
      cs= "Nevyřešené i vyřešené",
      en= "Open and solved",      
      it= "Open and solved",
    };

    private static readonly bbLoc locStateAllInfo = new bbLoc()
    {
      cs= "Zobrazí se všechny zprávy bez ohledu na stav.",
      en= "All messages are shown regardless of their state.",      
      it= "All messages are shown regardless of their state.",
    };

    private static readonly bbLoc locStateOpen = new bbLoc()
    {
      cs= "Pouze otevřené",
      en= "Only open",      
      it= "Only open",
    };

    private static readonly bbLoc locStateOpenInfo = new bbLoc()
    {
      cs= "Vyřešené zprávy se nezobrazí.",
      en= "Solved messages are not shown.",      
      it= "Solved messages are not shown.",
    };

    private static readonly bbLoc locStateSolved = new bbLoc()
    {
      cs= "Pouze vyřešené",
      en= "Only solved",      
      it= "Only solved",
    };

    private static readonly bbLoc locStateSolvedInfo = new bbLoc()
    {
      cs= "Zobrazí se pouze vyřešené zprávy.",
      en= "Only solved messages are shown.",      
      it= "Only solved messages are shown.",
    };

    private static readonly bbLoc locRegulations = new bbLoc()
    {
      cs= "Regulace",
      en= "Regulations",      
      it= "Regulations",
    };

    /// <summary>
    /// Shown for the regulations row when nothing is hidden, or when the regulation catalog is
    /// empty.
    /// </summary>
    private static readonly bbLoc locRegulationsAll = new bbLoc()
    {
      cs= "Všechny",
      en= "All",      
      it= "All",
    };

    /// <summary>
    /// Format for the regulations row, with {0} the number of catalog entries shown and {1} the
    /// catalog size, for example "10 of 12".
    /// </summary>
    private static readonly bbLoc locRegulationsCount = new bbLoc()
    {
      cs= "{0} z {1}",
      en= "{0} of {1}",      
      it= "{0} of {1}",
    };

    private static readonly bbLoc locOrder = new bbLoc()
    {
      cs= "Řazení zpráv",
      en= "Message order",      
      it= "Message order",
    };

    /// <summary>
    /// Texts for ORDER_NORM, which groups findings by regulation in WriteDriver.
    /// </summary>
    private static readonly bbLoc locOrderNorm = new bbLoc()
    {
      cs= "Pořadí podle normy",
      en= "In order of standard",      
      it= "In order of standard",
    };

    private static readonly bbLoc locOrderNormInfo = new bbLoc()
    {
      cs= "Zprávy jsou seskupeny podle regulace a seřazeny podle času začátku.",
      en= "Messages are grouped by regulation and ordered by start time.",      
      it= "Messages are grouped by regulation and ordered by start time.",
    };

    /// <summary>
    /// Texts for ORDER_TIME, which lists findings as one list sorted by start time.
    /// </summary>
    private static readonly bbLoc locOrderTime = new bbLoc()
    {
      cs= "Pořadí podle času začátku",
      en= "In order of appearance",      
      it= "In order of appearance",
    };

    private static readonly bbLoc locOrderTimeInfo = new bbLoc()
    {
      cs= "Zprávy jsou seřazeny podle času začátku, u každé je uvedena regulace.",
      en= "Messages are ordered by start time, each one shows its regulation.",      
      it= "Messages are ordered by start time, each one shows its regulation.",
    };

    /// <summary>
    /// Texts for ORDER_ARTICLE, the default order, which groups findings by legal reference text.
    /// </summary>
    private static readonly bbLoc locOrderArticle = new bbLoc()
    {
      cs= "Pořadí podle právního odkazu",
      en= "In order of legal reference",      
      it= "In order of legal reference",
    };

    private static readonly bbLoc locOrderArticleInfo = new bbLoc()
    {
      cs= "Zprávy jsou seskupeny podle právního odkazu.",
      en= "Messages are grouped by legal reference.",      
      it= "Messages are grouped by legal reference.",
    };

    private static readonly bbLoc locCommentsYesInfo = new bbLoc()
    {
      cs= "U zpráv se zobrazí komentáře.",
      en= "Comments are shown with the messages.",      
      it= "Comments are shown with the messages.",
    };

    private static readonly bbLoc locCommentsNoInfo = new bbLoc()
    {
      cs= "Komentáře se nezobrazí.",
      en= "Comments are not shown.",      
      it= "Comments are not shown.",
    };

    /// <summary>
    /// Line prefix for the regulation periods of group R561 in WriteRegulationPeriods.
    /// </summary>
    private static readonly bbLoc locGroupDriving = new bbLoc()
    {
      cs= "Doba řízení a odpočinku",
      en= "Driving and rest times",      
      it= "Driving and rest times",
    };

    /// <summary>
    /// Line prefix for the regulation periods of group Others in WriteRegulationPeriods.
    /// </summary>
    private static readonly bbLoc locGroupOthers = new bbLoc()
    {
      cs= "Ostatní regulace",
      en= "Other regulations",      
      it= "Other regulations",
    };

    /// <summary>
    /// Shown in the driver's header band when CollectFindings returned nothing.
    /// </summary>
    private static readonly bbLoc locNoFindings = new bbLoc()
    {
      cs= "Bez zjištění",
      en= "No findings",      
      it= "No findings",
    };

    /// <summary>
    /// Header band counts: {0} is the number of findings of type Error and {1} is the remaining
    /// findings, which are warnings.
    /// </summary>
    private static readonly bbLoc locFindingsCount = new bbLoc()
    {
      cs= "(porušení: {0}, ostatní: {1})",
      en= "(violations: {0}, other: {1})",      
      it= "(violations: {0}, other: {1})",
    };

    /// <summary>
    /// Label for the PRM_INSTRUCTION option; the option only matters under ORDER_ARTICLE.
    /// </summary>
    private static readonly bbLoc locLegalNotes = new bbLoc()
    {
      cs= "Citace a doporučení",
      en= "Citations and recommendations",      
      it= "Citations and recommendations",
    };

    private static readonly bbLoc locLegalNotesYesInfo = new bbLoc()
    {
      cs= "U každého právního odkazu se zobrazí citace předpisu a doporučení.",
      en= "A citation of the regulation and a recommendation are shown for each legal reference.",      
      it= "A citation of the regulation and a recommendation are shown for each legal reference.",
    };

    private static readonly bbLoc locLegalNotesNoInfo = new bbLoc()
    {
      cs= "Citace a doporučení se nezobrazí.",
      en= "Citations and recommendations are not shown.",      
      it= "Citations and recommendations are not shown.",
    };

    private static readonly bbLoc locCitation = new bbLoc()
    {
      cs= "Citace",
      en= "Citation",      
      it= "Citation",
    };

    private static readonly bbLoc locRecommendation = new bbLoc()
    {
      cs= "Doporučení",
      en= "Recommendation",      
      it= "Recommendation",
    };

    /// <summary>
    /// Label for PRM_SUMMARY; when the option is on, WriteSummary writes a per-class table for each
    /// driver that has findings.
    /// </summary>
    private static readonly bbLoc locSummary = new bbLoc()
    {
      cs= "Souhrn podle tříd zpráv",
      en= "Summary by message class",      
      it= "Summary by message class",
    };

    private static readonly bbLoc locSummaryYesInfo = new bbLoc()
    {
      cs= "U každého řidiče se zobrazí souhrnná tabulka podle tříd zpráv.",
      en= "A summary table by message class is shown for each driver.",      
      it= "A summary table by message class is shown for each driver.",
    };

    private static readonly bbLoc locSummaryNoInfo = new bbLoc()
    {
      cs= "Bez souhrnné tabulky.",
      en= "Without a summary table.",      
      it= "Without a summary table.",
    };

    private static readonly bbLoc locColClass = new bbLoc()
    {
      cs= "Třída",
      en= "Class",      
      it= "Class",
    };

    private static readonly bbLoc locColViolations = new bbLoc()
    {
      cs= "Porušení",
      en= "Violations",      
      it= "Violations",
    };

    private static readonly bbLoc locColSevere = new bbLoc()
    {
      cs= "Závažná",
      en= "Severe",      
      it= "Severe",
    };

    private static readonly bbLoc locColWarnings = new bbLoc()
    {
      cs= "Varování",
      en= "Warnings",      
      it= "Warnings",
    };

    /// <summary>
    /// Heading of the table that WriteOverview writes only when a document holds more than one
    /// loaded driver.
    /// </summary>
    private static readonly bbLoc locOverview = new bbLoc()
    {
      cs= "Přehled řidičů",
      en= "Drivers overview",      
      it= "Drivers overview",
    };

    private static readonly bbLoc locColDriver = new bbLoc()
    {
      cs= "Řidič",
      en= "Driver",      
      it= "Driver",
    };

    private static readonly bbLoc locColTotal = new bbLoc()
    {
      cs= "Celkem",
      en= "Total",      
      it= "Total",
    };

    /// <summary>
    /// Explains the CountText cell format used in the overview, for example "5(2)" for five
    /// violations of which two are severe.
    /// </summary>
    private static readonly bbLoc locOverviewNote = new bbLoc()
    {
      cs= "Počet porušení, v závorce z toho závažných.",
      en= "Number of violations, in brackets how many of them are severe.",      
      it= "Number of violations, in brackets how many of them are severe.",
    };

    /// <summary>
    /// Label for PRM_BRIEFING, and heading of the shaded box that WriteBriefing writes.
    /// </summary>
    private static readonly bbLoc locBriefing = new bbLoc()
    {
      cs= "Poučení řidiče",
      en= "Driver briefing",      
      it= "Driver briefing",
    };

    private static readonly bbLoc locBriefingYesInfo = new bbLoc()
    {
      cs= "Za vyhodnocením každého řidiče se vytiskne text poučení.",
      en= "The briefing text is printed after each driver's evaluation.",      
      it= "The briefing text is printed after each driver's evaluation.",
    };

    private static readonly bbLoc locBriefingNoInfo = new bbLoc()
    {
      cs= "Bez poučení.",
      en= "Without briefing.",      
      it= "Without briefing.",
    };

    private static readonly bbLoc locBriefingText = new bbLoc()
    {
      cs= "Text poučení",
      en= "Briefing text",      
      it= "Briefing text",
    };

    /// <summary>
    /// Briefing text used when PRM_BRIEFING_TEXT is blank; OnItemClick stores an empty value when
    /// the user enters exactly this text, so the default stays tied to the current language.
    /// </summary>
    private static readonly bbLoc locBriefingDefault = new bbLoc()
    {
      cs= "Řidič byl seznámen s výsledkem vyhodnocení a se zjištěnými porušeními.",
      en= "The driver was informed of the evaluation result and of the violations found.",      
      it= "The driver was informed of the evaluation result and of the violations found.",
    };

    private static readonly bbLoc locBriefingTextTitle = new bbLoc()
    {
      cs= "Text poučení řidiče",
      en= "Driver briefing text",      
      it= "Driver briefing text",
    };

    /// <summary>
    /// Title of the single signature line written when signatures are NONE but the briefing is on.
    /// </summary>
    private static readonly bbLoc locBriefingReceived = new bbLoc()
    {
      cs= "Poučení převzal",
      en= "Briefing received by",      
      it= "Briefing received by",
    };

    private static readonly bbLoc locSignatures = new bbLoc()
    {
      cs= "Podpisy",
      en= "Signatures",      
      it= "Signatures",
    };

    /// <summary>
    /// Option texts for the three PRM_STATEMENTS values, each followed by its info text.
    /// </summary>
    private static readonly bbLoc locSignaturesBoth = new bbLoc()
    {
      cs= "Řidič i kontrolor",
      en= "Driver and checker",      
      it= "Driver and checker",
    };

    private static readonly bbLoc locSignaturesBothInfo = new bbLoc()
    {
      cs= "Podpisové řádky pro řidiče i pro toho, kdo kontrolu provedl.",
      en= "Signature lines for the driver and for the person who performed the check.",      
      it= "Signature lines for the driver and for the person who performed the check.",
    };

    private static readonly bbLoc locSignaturesDriver = new bbLoc()
    {
      cs= "Pouze řidič",
      en= "Driver only",      
      it= "Driver only",
    };

    private static readonly bbLoc locSignaturesDriverInfo = new bbLoc()
    {
      cs= "Podpisový řádek pouze pro řidiče.",
      en= "Signature line for the driver only.",      
      it= "Signature line for the driver only.",
    };

    private static readonly bbLoc locSignaturesNone = new bbLoc()
    {
      cs= "Bez podpisů",
      en= "No signatures",      
      it= "No signatures",
    };

    private static readonly bbLoc locSignaturesNoneInfo = new bbLoc()
    {
      cs= "Bez podpisových řádků.",
      en= "No signature lines.",      
      it= "No signature lines.",
    };

    /// <summary>
    /// Shown in red under the driver's header band when the driver has an evaluation whose State is
    /// not Complete.
    /// </summary>
    private static readonly bbLoc locEvaluationIncomplete = new bbLoc()
    {
      cs= "Vyhodnocení řidiče není úplné.",
      en= "The driver's evaluation is not complete.",      
      it= "The driver's evaluation is not complete.",
    };

    // -------------------------------------------------------------------------------------------------
    // Parametry
    // -------------------------------------------------------------------------------------------------

    public const string PRM_TYPES= "MESSAGE_TYPES";

    /// <summary>
    /// Stores OPEN, SOLVED or ALL; StateFilter maps any other value to ALL.
    /// </summary>
    public const string PRM_STATE= "MESSAGE_STATE";

    /// <summary>
    /// Semicolon-separated regulation names to leave out; HiddenRegulations compares them without
    /// regard to case.
    /// </summary>
    public const string PRM_HIDDEN_REGULATIONS= "HIDDEN_REGULATIONS";

    /// <summary>
    /// Stores NORM, TIME or ARTICLE; Order maps any other value to ARTICLE.
    /// </summary>
    public const string PRM_ORDER= "ORDER";

    /// <summary>
    /// Citations and recommendations flag; ShowLegalNotes honours it only under ORDER_ARTICLE.
    /// </summary>
    public const string PRM_INSTRUCTION= "INSTRUCTION";

    public const string PRM_SUMMARY= "SUMMARY";

    public const string PRM_BRIEFING= "BRIEFING";

    /// <summary>
    /// Custom briefing text; blank means that locBriefingDefault is used.
    /// </summary>
    public const string PRM_BRIEFING_TEXT= "BRIEFING_TEXT";

    /// <summary>
    /// Stores BOTH, DRIVER or NONE; Statements maps any other value to BOTH.
    /// </summary>
    public const string PRM_STATEMENTS= "STATEMENTS";

    private const string KEY_BRIEFING_TEXT= "BRIEFING_TEXT";
    /// <summary>
    /// Values for PRM_STATEMENTS; comparisons are ordinal and case-sensitive, so "driver" in lower
    /// case resolves to BOTH.
    /// </summary>
    private const string STATEMENTS_BOTH= "BOTH";
    private const string STATEMENTS_DRIVER= "DRIVER";
    private const string STATEMENTS_NONE= "NONE";
    /// <summary>
    /// Values for PRM_TYPES; only an exact TYPES_WARNINGS value enables warnings.
    /// </summary>
    private const string TYPES_ERRORS= "ERRORS";
    private const string TYPES_WARNINGS= "WARNINGS";
    /// <summary>
    /// Values for PRM_STATE, checked against each message's REF_Context state in CollectFindings.
    /// </summary>
    private const string STATE_ALL= "ALL";
    private const string STATE_OPEN= "OPEN";
    private const string STATE_SOLVED= "SOLVED";
    /// <summary>
    /// Values for PRM_ORDER, which select the branch in WriteDriver.
    /// </summary>
    private const string ORDER_NORM= "NORM";
    private const string ORDER_TIME= "TIME";
    private const string ORDER_ARTICLE= "ARTICLE";

    /// <summary>
    /// String forms stored by PickOption for the yes/no parameters.
    /// </summary>
    private const string VALUE_TRUE= "true";
    private const string VALUE_FALSE= "false";

    /// <summary>
    /// Joins labels to values in header rows, and a driver identity to its error message in the
    /// list of load failures.
    /// </summary>
    private const string SEPARATOR= ": ";
    private const string ERROR_PREFIX= "Error: ";
    /// <summary>
    /// Group title used under ORDER_ARTICLE when a message has an empty legal reference.
    /// </summary>
    private const string NO_REFERENCE= "—";
    /// <summary>
    /// Passed both as the folder argument of AddDocumentA4 and as Document.Folder.
    /// </summary>
    private const string DOCUMENT_FOLDER= "Vyhodnocení řidičů";
    private const string FOOTER_TEXT= "rep_DriverEvaluation";
    private const string PARAMS_CAPTION= "Parametry";
    /// <summary>
    /// Font family for the header row of the overview table, drawn at three quarters of the normal
    /// font size.
    /// </summary>
    private const string FONT_FAMILY_MONO= "Courier New";

    /// <summary>
    /// Report period in UTC, set by Build only when both time parameters are filled;
    /// CollectFindings and WriteRegulationPeriods clip against it.
    /// </summary>
    private DateTime timeBegin;
    private DateTime timeEnd;
    /// <summary>
    /// Cached from P_SHOW_COMMENTS by Build and WriteSectionParamRows, and read by BuildDocument
    /// and WriteFinding.
    /// </summary>
    private bool showComments;

    /// <summary>
    /// Every MessageClass except Other, in the order Enum.GetValues returns them; each becomes one
    /// column of the overview, and Other gets its own column after them.
    /// </summary>
    private static readonly MessageClass[] summaryClasses= Enum.GetValues<MessageClass>().Where(v => v != MessageClass.Other).ToArray();
    /// <summary>
    /// Cell padding for WriteTableRow; it is reset to an empty Margin after each row.
    /// </summary>
    private static readonly Margin cellMargin= new Margin(0.5F, 0.3F);
    /// <summary>
    /// Background for table rows at odd indexes (the second, fourth and so on), which gives
    /// alternating stripes.
    /// </summary>
    private static readonly SKColor rowBackColor= new SKColor(246, 248, 251);

    /// <summary>
    /// Regulation catalog from the API; it stays empty when loading fails, and RegulationsText, the
    /// regulation picker and the driver timeline then work with no entries.
    /// </summary>
    private RegulationInfo[] regulations= Array.Empty<RegulationInfo>();

    public rep_DriverEvaluation()
    {
    }

    /// <summary>
    /// Builds the report metadata and its parameter list with defaults: only errors, all states,
    /// article order, summary on, both signatures, and comments, briefing and legal notes off.
    /// </summary>
    public override ReportInfo GetReportInfo(string language = null)
    {
      var r= new ReportInfo();
      r.ID = REPORT_ID;
      GRP_PRACOVNI_DOBA(r, language);
      r.SortOrder = 30;
      r.Name = locName.GetText(language);
      r.Description = locDescription.GetText(language);
      r.Parameters.Add(new ReportParam() { Name = PRM_TIME_ZONE, Description = "Time zone", ParseType = ReportParamParseType.Text, Value = "" });
      r.Parameters.Add(new ReportParam() { Name = PRM_INTERVAL, Description = "Interval", ParseType = ReportParamParseType.Text, Value = "" });
      r.Parameters.Add(new ReportParam() { Name = PRM_DRIVERS, Description = "Drivers", ParseType = ReportParamParseType.Text, Value = "" });
      r.Parameters.Add(new ReportParam() { Name = PRM_TIME_BEGIN, Description = "Time begin", ParseType = ReportParamParseType.DateTime, Value = "" });
      r.Parameters.Add(new ReportParam() { Name = PRM_TIME_END, Description = "Time end", ParseType = ReportParamParseType.DateTime, Value = "" });
      r.Parameters.Add(new ReportParam() { Name = PRM_DRIVERS_SEPARATE, Description = "Each driver separately", ParseType = ReportParamParseType.Bool, Value = VALUE_FALSE });
      r.Parameters.Add(new ReportParam() { Name = PRM_INCLUDE_INACTIVE, Description = "Include inactive drivers", ParseType = ReportParamParseType.Bool, Value = VALUE_FALSE });
      r.Parameters.Add(new ReportParam() { Name = PRM_HEADER, Description = "Header", ParseType = ReportParamParseType.Text, Value = HEADER_DEFAULT });
      r.Parameters.Add(new ReportParam() { Name = PRM_SHOW_COMMENTS, Description = "Show comments", ParseType = ReportParamParseType.Bool, Value = VALUE_FALSE });
      r.Parameters.Add(new ReportParam() { Name = PRM_TYPES, Description = "Message types", ParseType = ReportParamParseType.Text, Value = TYPES_ERRORS });
      r.Parameters.Add(new ReportParam() { Name = PRM_STATE, Description = "Message state", ParseType = ReportParamParseType.Text, Value = STATE_ALL });
      r.Parameters.Add(new ReportParam() { Name = PRM_HIDDEN_REGULATIONS, Description = "Hidden regulations", ParseType = ReportParamParseType.Text, Value = "" });
      r.Parameters.Add(new ReportParam() { Name = PRM_ORDER, Description = "Message order", ParseType = ReportParamParseType.Text, Value = ORDER_ARTICLE });
      r.Parameters.Add(new ReportParam() { Name = PRM_BRIEFING, Description = "Driver briefing", ParseType = ReportParamParseType.Bool, Value = VALUE_FALSE });
      r.Parameters.Add(new ReportParam() { Name = PRM_BRIEFING_TEXT, Description = "Briefing text", ParseType = ReportParamParseType.Text, Value = "" });
      r.Parameters.Add(new ReportParam() { Name = PRM_STATEMENTS, Description = "Signatures", ParseType = ReportParamParseType.Text, Value = STATEMENTS_BOTH });
      r.Parameters.Add(new ReportParam() { Name = PRM_SUMMARY, Description = "Summary by message class", ParseType = ReportParamParseType.Bool, Value = VALUE_TRUE });
      r.Parameters.Add(new ReportParam() { Name = PRM_INSTRUCTION, Description = "Citations and recommendations", ParseType = ReportParamParseType.Bool, Value = VALUE_FALSE });
      return r;
    }

    /// <summary>
    /// True only for the exact value TYPES_WARNINGS, so an empty or unknown value means that only
    /// violations are shown.
    /// </summary>
    private bool IncludeWarnings() { return P(PRM_TYPES) == TYPES_WARNINGS; }

    /// <summary>
    /// Resolves the stored state to one of the three known values, with ALL as the fallback.
    /// </summary>
    private string StateFilter()
    {
      var v= P(PRM_STATE);
      return v == STATE_OPEN ? STATE_OPEN : v == STATE_SOLVED ? STATE_SOLVED : STATE_ALL;
    }

    /// <summary>
    /// Resolves the stored order, with ARTICLE as the fallback, which matches the default in
    /// GetReportInfo.
    /// </summary>
    private string Order()
    {
      var v= P(PRM_ORDER);
      return v == ORDER_TIME ? ORDER_TIME : v == ORDER_NORM ? ORDER_NORM : ORDER_ARTICLE;
    }

    private bool ShowSummary() { return P_BOOL(PRM_SUMMARY, true, false); }

    private bool ShowBriefing() { return P_BOOL(PRM_BRIEFING, false, false); }

    /// <summary>
    /// A whitespace-only parameter counts as unset, so the localized default text is returned.
    /// </summary>
    private string BriefingText()
    {
      if (!string.IsNullOrWhiteSpace(P(PRM_BRIEFING_TEXT))) return P(PRM_BRIEFING_TEXT);
      return L(locBriefingDefault);
    }

    private string Statements()
    {
      var v= P(PRM_STATEMENTS);
      return v == STATEMENTS_DRIVER ? STATEMENTS_DRIVER : v == STATEMENTS_NONE ? STATEMENTS_NONE : STATEMENTS_BOTH;
    }

    private string StatementsText()
    {
      switch (this.Statements())
      {
        case STATEMENTS_DRIVER: return L(locSignaturesDriver);
        case STATEMENTS_NONE: return L(locSignaturesNone);
        default: return L(locSignaturesBoth);
      }
    }

    /// <summary>
    /// Single-line preview for the parameter row: newlines become spaces, and text longer than 70
    /// characters is cut to 70 with an ellipsis, so 100 characters become 71.
    /// </summary>
    private string BriefingTextShort()
    {
      var text= BriefingText().Replace("\n", " ");
      return text.Length <= 70 ? text : text.Substring(0, 70) + "…";
    }

    /// <summary>
    /// Legal notes are written per legal reference group, so under the TIME or NORM order the
    /// stored PRM_INSTRUCTION value is ignored.
    /// </summary>
    private bool ShowLegalNotes()
    {
      return this.Order() == ORDER_ARTICLE && P_BOOL(PRM_INSTRUCTION, false, false);
    }

    /// <summary>
    /// A null parameter gives an empty set; for example "A; b ;;" gives {A, b}, and later lookups
    /// ignore case.
    /// </summary>
    private HashSet<string> HiddenRegulations()
    {
      return (P(PRM_HIDDEN_REGULATIONS) ?? "")
        .Split(';', StringSplitOptions.RemoveEmptyEntries)
        .Select(v => v.Trim())
        .ToHashSet(StringComparer.OrdinalIgnoreCase);
    }

    private string MessageTypesText()
    {
      if (!this.IncludeWarnings()) return L(locTypesErrors);
      return L(locTypesWarnings);
    }

    private string StateFilterText()
    {
      switch (this.StateFilter())
      {
        case STATE_OPEN: return L(locStateOpen);
        case STATE_SOLVED: return L(locStateSolved);
        default: return L(locStateAll);
      }
    }

    private string OrderText()
    {
      switch (this.Order())
      {
        case ORDER_TIME: return L(locOrderTime);
        case ORDER_ARTICLE: return L(locOrderArticle);
        default: return L(locOrderNorm);
      }
    }

    /// <summary>
    /// Counts catalog entries whose names are not hidden; hidden names that are missing from the
    /// catalog do not lower the count. For example, with 12 regulations and 3 hidden names of which
    /// 2 are in the catalog, it returns "10 of 12".
    /// </summary>
    private string RegulationsText()
    {
      var hidden= this.HiddenRegulations();
      if (hidden.Count == 0) return L(locRegulationsAll);
      var total= this.regulations.Length;
      var shown= this.regulations.Count(v => !hidden.Contains(v.Name));
      // With an empty catalog the ratio cannot be formed, so "All" is shown even though some names
      // are hidden.
      if (total != 0)
        return locRegulationsCount.GetText(this.Language, new List<bbLocParam>() { bbLocParam.Text(shown.ToString()), bbLocParam.Text(total.ToString()) });
      return L(locRegulationsAll);
    }

    /// <summary>
    /// Localized display name of a regulation for the current Language, from locMessages.
    /// </summary>
    private string NormName(string name)
    {
      return locMessages.LocalizeNormName(name, this.Language);
    }

    /// <summary>
    /// Entry point. showComments and the catalog are set up first because the parameter view rows
    /// also read them.
    /// </summary>
    public override async Task Build(Reporter reporter)
    {
      this.showComments= this.P_SHOW_COMMENTS();
      await this.LoadRegulations();

      // Both period bounds must be present before the times are read; otherwise timeBegin and
      // timeEnd keep their previous values.
      var filled= this.P_FILLED(PRM_TIME_BEGIN) && this.P_FILLED(PRM_TIME_END);
      if (filled)
      {
        this.timeBegin= this.P_UTC_TIME_BEGIN();
        this.timeEnd= this.P_UTC_TIME_END();
      }

      // Either bound missing, or parameters not yet prepared, shows the parameter view; the
      // interval value and the update button appear only once the period is filled.
      if (!filled || !this.IsParamsPrepared)
      {
        this.IsParamsView= true;
        var doc= reporter.AddDocumentA4(DOCUMENT_FOLDER, 10f);
        doc.Folder= DOCUMENT_FOLDER;
        doc.Name= this.L(locName);
        var cursor= this.WriteParamsHeader(doc, filled);
        if (filled) this.WriteUpdateButton(cursor);
        this.WriteFooter(doc, FOOTER_TEXT);
        this.SetReportCaption(this.L(locName), PARAMS_CAPTION, false);
        return;
      }

      // In Separate layout each identity gets its own document through a one-element list, so
      // BuildDocument treats each one as a single driver when it loads without error.
      var identities= await this.P_DRIVERS();
      if (this.P_DRIVERS_LAYOUT() == DriversLayout.Separate)
      {
        foreach (var identity in identities)
          await this.BuildDocument(reporter, new List<string>() { identity });
      }
      else
      {
        await this.BuildDocument(reporter, identities);
      }

      var caption= this.L(locName);
      this.SetReportCaption(caption, await this.GetDriversDescriptionForCaption(), true);
    }

    /// <summary>
    /// Any exception, or a null Regulations array, leaves the catalog empty, so the report
    /// continues without it.
    /// </summary>
    private async Task LoadRegulations()
    {
      try { this.regulations= (await this.API.RegulationsLoad(new API_RegulationsLoad_Request()  { Token= this.Token  })).Regulations ?? Array.Empty<RegulationInfo>(); }
      catch { this.regulations= Array.Empty<RegulationInfo>(); }
    }

    /// <summary>
    /// When withInterval is false the interval row gets a null value, because timeBegin and timeEnd
    /// are not yet valid.
    /// </summary>
    private Cursor WriteParamsHeader(Document doc, bool withInterval)
    {
      var cursor= this.WriteHeader(doc, this.CompanyName, this.L(locName), false).Cursor;
      cursor.Move(0, 4, null);
      this.WriteTimeZoneParamRow(cursor);
      this.WriteParamRow(cursor, this.L(LOC_ParamInterval), withInterval ? this.FMT_INTERVAL(this.timeBegin, this.timeEnd) : null, ITEM_INTERVAL, 0f, true, null);
      this.WriteParamRow(cursor, this.L(LOC_ParamDrivers), this.DriversRowText(), ITEM_DRIVERS, 0f, false, null);
      this.WriteSectionParamRows(cursor, 0f);
      this.WriteParamRow(cursor, this.L(LOC_Header), this.HeaderDetailText(this.P_HEADER()), PRM_HEADER, 0f, false, null);
      return cursor;
    }

    /// <summary>
    /// Loads the catalog only while it is empty, so a load that failed earlier is retried on the
    /// next call.
    /// </summary>
    public override async Task PrepareSectionAsync()
    {
      if (this.regulations.Length == 0)
        await this.LoadRegulations();
    }

    /// <summary>
    /// Writes the report-specific parameter rows; dependent rows (legal notes, briefing text)
    /// appear only when their parent option makes them effective, and they are indented 3 percent
    /// more.
    /// </summary>
    public override void WriteSectionParamRows(Cursor c, float indentPercent = 0f)
    {
      this.showComments= this.P_SHOW_COMMENTS();
      var indent= indentPercent + 3f;
      this.WriteParamRow(c, this.L(LOC_DriversLayout), this.DriversLayoutText(this.P_DRIVERS_LAYOUT()), ITEM_DRIVERS_LAYOUT, indentPercent, false, null);
      this.WriteParamRow(c, this.L(locRegulations), this.RegulationsText(), PRM_HIDDEN_REGULATIONS, indentPercent, false, null);
      this.WriteParamRow(c, this.L(locMessageTypes), this.MessageTypesText(), PRM_TYPES, indentPercent, false, null);
      this.WriteParamRow(c, this.L(locMessageState), this.StateFilterText(), PRM_STATE, indentPercent, false, null);
      this.WriteParamRow(c, this.L(locSummary), this.ShowSummary() ? this.L(LOC_Yes) : this.L(LOC_No), PRM_SUMMARY, indentPercent, false, null);
      this.WriteParamRow(c, this.L(locOrder), this.OrderText(), PRM_ORDER, indentPercent, false, null);
      if (this.Order() == ORDER_ARTICLE)
        this.WriteParamRow(c, this.L(locLegalNotes), this.P_BOOL(PRM_INSTRUCTION, false, false) ? this.L(LOC_Yes) : this.L(LOC_No), PRM_INSTRUCTION, indent, false, null);
      this.WriteParamRow(c, this.L(locComments), this.showComments ? this.L(LOC_Yes) : this.L(LOC_No), PRM_SHOW_COMMENTS, indentPercent, false, null);
      this.WriteParamRow(c, this.L(locBriefing), this.ShowBriefing() ? this.L(LOC_Yes) : this.L(LOC_No), PRM_BRIEFING, indentPercent, false, null);
      // The row shows the shortened text, and the full text goes in the last argument.
      if (this.ShowBriefing())
        this.WriteParamRow(c, this.L(locBriefingText), this.BriefingTextShort(), PRM_BRIEFING_TEXT, indent, false, this.BriefingText());
      this.WriteParamRow(c, this.L(locSignatures), this.StatementsText(), PRM_STATEMENTS, indentPercent, false, null);
    }

    /// <summary>
    /// Handles clicks on parameter rows: None when there is no UI or a dialog is cancelled,
    /// ReloadClick after a value is saved, and the base class for any other name.
    /// </summary>
    public override async Task<repClickResult> OnItemClick(repClickContext ctx)
    {
      if (this.UI == null) return repClickResult.None;
      switch (ctx.Name)
      {
        case ITEM_DRIVERS:
          // Current selection passed to the driver picker, split from the stored semicolon list.
          var preset= (this.P(PRM_DRIVERS) ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries).ToList();
          var drivers= await this.UI.PickDrivers(preset);
          if (drivers == null) return repClickResult.None;
          // A driver without an identity is stored as an empty entry.
          this.SetParam(PRM_DRIVERS, drivers.Select(v => v.Identity ?? ""));
          return repClickResult.ReloadClick;

        case PRM_DRIVERS_SEPARATE:
          this.SetParam(PRM_DRIVERS_SEPARATE, !this.P_DRIVERS_SEPARATE());
          return repClickResult.ReloadClick;

        case PRM_SHOW_COMMENTS:
          return await this.PickOption(PRM_SHOW_COMMENTS, this.L(locComments), this.P_SHOW_COMMENTS() ? VALUE_TRUE : VALUE_FALSE,
            (VALUE_TRUE, this.L(LOC_Yes), this.L(locCommentsYesInfo)),
            (VALUE_FALSE, this.L(LOC_No), this.L(locCommentsNoInfo)));

        case PRM_BRIEFING:
          return await this.PickOption(PRM_BRIEFING, this.L(locBriefing), this.ShowBriefing() ? VALUE_TRUE : VALUE_FALSE,
            (VALUE_TRUE, this.L(LOC_Yes), this.L(locBriefingYesInfo)),
            (VALUE_FALSE, this.L(LOC_No), this.L(locBriefingNoInfo)));

        case PRM_BRIEFING_TEXT:
          var text= await this.UI.AskText(this.L(locBriefingTextTitle), this.BriefingText(), true);
          if (text == null) return repClickResult.None;
          // Trimmed input equal to the localized default is stored as empty, so the default keeps
          // following the language.
          this.SetParam(PRM_BRIEFING_TEXT, text.Trim() == this.L(locBriefingDefault) ? "" : text.Trim());
          return repClickResult.ReloadClick;

        case PRM_STATEMENTS:
          return await this.PickOption(PRM_STATEMENTS, this.L(locSignatures), this.Statements(),
            (STATEMENTS_BOTH, this.L(locSignaturesBoth), this.L(locSignaturesBothInfo)),
            (STATEMENTS_DRIVER, this.L(locSignaturesDriver), this.L(locSignaturesDriverInfo)),
            (STATEMENTS_NONE, this.L(locSignaturesNone), this.L(locSignaturesNoneInfo)));

        case PRM_SUMMARY:
          return await this.PickOption(PRM_SUMMARY, this.L(locSummary), this.ShowSummary() ? VALUE_TRUE : VALUE_FALSE,
            (VALUE_TRUE, this.L(LOC_Yes), this.L(locSummaryYesInfo)),
            (VALUE_FALSE, this.L(LOC_No), this.L(locSummaryNoInfo)));

        case PRM_INSTRUCTION:
          return await this.PickOption(PRM_INSTRUCTION, this.L(locLegalNotes), this.P_BOOL(PRM_INSTRUCTION, false, false) ? VALUE_TRUE : VALUE_FALSE,
            (VALUE_TRUE, this.L(LOC_Yes), this.L(locLegalNotesYesInfo)),
            (VALUE_FALSE, this.L(LOC_No), this.L(locLegalNotesNoInfo)));

        case PRM_TYPES:
          return await this.PickOption(PRM_TYPES, this.L(locMessageTypes), this.IncludeWarnings() ? TYPES_WARNINGS : TYPES_ERRORS,
            (TYPES_ERRORS, this.L(locTypesErrors), this.L(locTypesErrorsInfo)),
            (TYPES_WARNINGS, this.L(locTypesWarnings), this.L(locTypesWarningsInfo)));

        case PRM_STATE:
          return await this.PickOption(PRM_STATE, this.L(locMessageState), this.StateFilter(),
            (STATE_ALL, this.L(locStateAll), this.L(locStateAllInfo)),
            (STATE_OPEN, this.L(locStateOpen), this.L(locStateOpenInfo)),
            (STATE_SOLVED, this.L(locStateSolved), this.L(locStateSolvedInfo)));

        case PRM_ORDER:
          return await this.PickOption(PRM_ORDER, this.L(locOrder), this.Order(),
            (ORDER_NORM, this.L(locOrderNorm), this.L(locOrderNormInfo)),
            (ORDER_TIME, this.L(locOrderTime), this.L(locOrderTimeInfo)),
            (ORDER_ARTICLE, this.L(locOrderArticle), this.L(locOrderArticleInfo)));

        // The picker lists the whole catalog and preselects the regulations not hidden, and the
        // parameter then stores the complement. For example, with catalog A, B, C and selection A,
        // C it stores "B". Hidden names that are no longer in the catalog are dropped, and an
        // empty catalog clears the parameter.
        case PRM_HIDDEN_REGULATIONS:
          if (this.regulations.Length == 0)
            await this.LoadRegulations();
          var hidden= this.HiddenRegulations();
          var selected= await this.UI.PickOptions(this.L(locRegulations),
            this.regulations.Select(this.ToOption).ToList(),
            this.regulations.Where(v => !hidden.Contains(v.Name)).Select(v => v.Name));
          if (selected == null) return repClickResult.None;
          this.SetParam(PRM_HIDDEN_REGULATIONS, string.Join(";", this.regulations.Select(v => v.Name).Where(v => !selected.Contains(v))));
          return repClickResult.ReloadClick;

        default:
          return await base.OnItemClick(ctx);
      }
    }

    /// <summary>
    /// Otevře jednovýběrový dialog s danými možnostmi a uloží vybranou variantu.
    /// </summary>
    private async Task<repClickResult> PickOption(string name, string title, string value, params (string key, string text, string description)[] options)
    {
      // Maps the tuples to ReportOption items with the current value preselected; a null key means
      // the dialog was cancelled and nothing is stored.
      var key= await this.UI.PickOption(title, options.Select(v => new ReportOption() { Key= v.key, Text= v.text, Description= v.description }).ToList(), value);
      if (key == null) return repClickResult.None;
      this.SetParam(name, key);
      return repClickResult.ReloadClick;
    }

    /// <summary>
    /// Drivers are loaded with documents and evaluation but without data; progress reports "i/n"
    /// with i-1 drivers completed.
    /// </summary>
    private async Task BuildDocument(Reporter reporter, List<string> identities)
    {
      var drivers= new List<Driver> { };
      var failed= new List<string> { };
      var index= 0;
      foreach (var identity in identities)
      {
        index++;
        this.ReportProgress($"{index}/{identities.Count}", index - 1, identities.Count);
        try
        {
          var driver= (await this.API.DriverLoad(new API_DriverLoad_Request() 
             { Token= this.Token, DriverIdentity= identity, Data= false, Documents= true, Evaluation= true })).Driver;
          // A null driver from the API is skipped without any message.
          if (driver != null) drivers.Add(driver);
        }
        catch (OperationCanceledException)
        { 
          throw; }
        catch (Exception e)
        { 
          failed.Add(identity + SEPARATOR + e.Message); 
        }
      }

      // True only when one identity was requested, it loaded, and nothing failed; the driver's
      // name then becomes the title and the document name.
      var single= identities.Count == 1 && drivers.Count == 1 && failed.Count == 0;
      var title= single ? drivers[0].PersonalInformation.FullName.ToString() : await this.GetDriversDescriptionForCaption();

      var doc= reporter.AddDocumentA4(DOCUMENT_FOLDER, 10f);
      doc.Folder= DOCUMENT_FOLDER;
      doc.Name= single ? title : this.L(locName);

      // Header rows that always appear; the rows below are added only for enabled options, the
      // layout row only for several drivers, and the time zone row last.
      var rows= new List<(string title, string value)> 
      {
        (this.L(locRegulations) + SEPARATOR + this.RegulationsText(), null),
        (this.L(locMessageTypes) + SEPARATOR + this.MessageTypesText(), null),
        (this.L(locMessageState) + SEPARATOR + this.StateFilterText(), null),
        (this.L(locOrder) + SEPARATOR + this.OrderText(), null),
      };
      
      if (this.ShowSummary()) rows.Add((this.L(locSummary), null));
      if (this.ShowLegalNotes()) rows.Add((this.L(locLegalNotes), null));
      if (this.showComments) rows.Add((this.L(locComments), null));
      if (this.ShowBriefing()) rows.Add((this.L(locBriefing), null));
      if (!single) rows.Add((this.L(LOC_DriversLayout) + SEPARATOR + this.DriversLayoutText(this.P_DRIVERS_LAYOUT()), null));
      rows.Add((this.TIME_ZONE_SHORT(this.timeBegin), null));

      var header= this.WriteTitleHeader(doc, this.CompanyName, this.L(locName), title, this.timeBegin, this.timeEnd, rows.ToArray());
      header.Cursor.Move(0, 2, null);
      header.Cursor.WriteLineItem(null, null, null, null, LineItemStyle.Solid, true);
      this.WriteFooter(doc, FOOTER_TEXT);

      // Load failures are printed in red before any driver content.
      foreach (var error in failed)
      {
        doc.BeginItem(true, true);
        doc.Cursor.Font= this.FontSmall;
        doc.Cursor.ForeColor= SKColors.Red;
        doc.Cursor.WriteLine(ERROR_PREFIX + error, null, 100, Align.Left, true);
      }

      // The overview table compares drivers, so it is written only when more than one driver
      // loaded.
      if (!single && drivers.Count > 1) 
      {
        this.WriteOverview(doc, drivers);
      }

      // first is true only for the first driver passed to WriteDriverSeparator.
      var first= true;
      foreach (var driver in drivers)
      {
        this.WriteDriverSeparator(doc, first);
        first= false;
        // In a single-driver document the name is already in the title, so it is not repeated in
        // the header band.
        this.WriteDriver(doc, driver, !single);
      }
    }

    // -------------------------------------------------------------------------------------------------
    // Helpery
    // -------------------------------------------------------------------------------------------------

    /// <summary>
    /// Zpráva vyhodnocení spolu s názvem regulace, ze které pochází.
    /// </summary>
    private sealed record Finding(Message Message, string Regulation);

    /// <summary>
    /// Relies on the order of MessageSeverity: Error and every value above it count as severe.
    /// </summary>
    private static bool IsSevere(Message v) { return v.Severity >= MessageSeverity.Error; }

    /// <summary>
    /// The option key is the raw regulation name, which is what PRM_HIDDEN_REGULATIONS stores; only
    /// the text is localized.
    /// </summary>
    private ReportOption ToOption(RegulationInfo v)
    {
      return new ReportOption() { Key= v.Name, Text= this.NormName(v.Name) };
    }

    private string ClassText(MessageClass v) { return locMessageClasses.GetText(v, this.Language); }

    /// <summary>
    /// An empty list gives an empty cell, a list with no severe messages gives a plain count, and
    /// otherwise the result is "total(severe)", for example "5(2)" for five messages with two
    /// severe.
    /// </summary>
    internal static string CountText(IEnumerable<Message> messages)
    {
      var list= messages.ToList();
      if (list.Count == 0) return "";
      var severe= list.Count(IsSevere);
      if (severe <= 0) return list.Count.ToString();
      return $"{list.Count}({severe})";
    }

    /// <summary>
    /// Grouping key for ORDER_ARTICLE: the message's localized legal reference text.
    /// </summary>
    private string LegalReference(Finding v) { return v.Message.GetLegalReferenceText(this.Language); }

    // -------------------------------------------------------------------------------------------------
    // Stavba reportu
    // -------------------------------------------------------------------------------------------------

    private void WriteTableRow(Document doc, float[] widths, SKFont font, SKColor color, params string[] cells)
    {
      // Overload for rows with no background.
      this.WriteTableRow(doc, widths, font, color, SKColors.Transparent, cells);
    }

    /// <summary>
    /// Writes one table row: the first cell is left-aligned and the rest are right-aligned, and
    /// widths[i] is the percentage width of cell i, so widths must have at least as many entries as
    /// cells. Margin and colour are reset afterwards so that later writes are not affected.
    /// </summary>
    private void WriteTableRow(Document doc, float[] widths, SKFont font, SKColor color, SKColor backColor, params string[] cells)
    {
      doc.BeginItem(true, true).WithBackColor(backColor);
      var cursor= doc.Cursor;
      cursor.Font= font;
      cursor.ForeColor= color;
      cursor.Margin= cellMargin;
      for (int i= 0; i < cells.Length; i++)
        cursor.Write(cells[i], null, widths[i], i == 0 ? Align.Left : Align.Right, true);
      cursor.Margin= new Margin();
      cursor.ForeColor= SKColors.Black;
      cursor.WriteLine("", null, null, Align.Left, true);
    }

    /// <summary>
    /// Columns are the driver at 20%, then each summary class, Other and Total sharing the
    /// remaining 80%; with 6 summary classes that gives 8 columns of 10% each.
    /// </summary>
    private void WriteOverview(Document doc, List<Driver> drivers)
    {
      var count= summaryClasses.Length + 2;
      var widths= new float[count + 1];
      widths[0]= 20;
      for (int i= 1; i <= count; i++) widths[i]= 80f / count;

      doc.BeginItem(true, true);
      doc.Cursor.Font= this.FontBold;
      doc.Cursor.ForeColor= SKColors.Black;
      doc.Cursor.WriteLine(this.L(locOverview), null, 100, Align.Left, true);

      var labels= new List<string> { this.L(locColDriver) };
      labels.AddRange(summaryClasses.Select(this.ClassText));
      labels.Add(locMessageClasses.GetText(MessageClass.Other, this.Language));
      labels.Add(this.L(locColTotal));

      this.WriteTableRow(
        doc, 
        widths, 
        doc.Reporter.Fonts.GetFont(FONT_FAMILY_MONO, this.FontNormal.Size * 0.75f, null), 
        SKColors.Gray, labels.ToArray());

      doc.Cursor.NewLine(null, null, null);
      doc.Cursor.WriteLineItem(0.25f, null, null, null, LineItemStyle.Solid, true);

      var index= 0;
      foreach (var driver in drivers)
      {
        var bg= index++ % 2 == 1 ? rowBackColor : SKColors.Transparent;
        // Only Error-type findings are counted here, so the overview shows violations only,
        // whatever PRM_TYPES says; the hidden-regulation, period and state filters still apply.
        var messages= this.CollectFindings(driver).Select(v => v.Message).Where(v => v.Type == MessageType.Error).ToList();
        var texts= new List<string> { driver.PersonalInformation.FullName.ToString() };
        texts.AddRange(summaryClasses.Select(c => CountText(messages.Where(z => z.Class == c))));
        // summaryClasses holds every class except Other, so this column counts the messages of
        // class Other.
        texts.Add(CountText(messages.Where(v => !summaryClasses.Contains(v.Class))));
        texts.Add(CountText(messages));
        // Rows for drivers with no violations are drawn in gray.
        this.WriteTableRow(doc, widths, this.FontSmall, messages.Count > 0 ? SKColors.Black : SKColors.Gray, bg, texts.ToArray());
      }

      doc.BeginItem(true, true);
      doc.Cursor.Font= this.FontSmall;
      doc.Cursor.ForeColor= SKColors.Gray;
      doc.Cursor.WriteLine(this.L(locOverviewNote), null, 100, Align.Left, true);
      doc.Cursor.ForeColor= SKColors.Black;
      doc.Cursor.WriteLine("", null, null, Align.Left, true);
    }

    /// <summary>
    /// Writes one row per message class, with the class holding the most violations first;
    /// OrderByDescending is stable, so ties keep the order in which each class first appears.
    /// </summary>
    private void WriteSummary(Document doc, List<Finding> findings)
    {
      var withWarnings= this.IncludeWarnings();
      // The warnings column is added only when warnings are included; the widths add up to 100 in
      // both layouts.
      var widths= withWarnings ? new[] { 46.0F, 18, 18, 18 } : new[] { 52.0F, 24, 24 };
      var labels= new List<string> { this.L(locColClass), this.L(locColViolations), this.L(locColSevere) };
      if (withWarnings) labels.Add(this.L(locColWarnings));
      this.WriteTableRow(doc, widths, this.FontSmall, SKColors.Gray, labels.ToArray());

      doc.Cursor.NewLine(null, null, null);
      doc.Cursor.WriteLineItem(0.25f, null, null, null, LineItemStyle.Solid, true);

      var index= 0;
      foreach (var group in findings.GroupBy(v => v.Message.Class).OrderByDescending(v => v.Count(z => z.Message.Type == MessageType.Error)))
      {
        var bg= index++ % 2 == 1 ? rowBackColor : SKColors.Transparent;
        var violations= group.Where(v => v.Message.Type == MessageType.Error).Select(v => v.Message).ToList();
        var severe= violations.Count(IsSevere);
        // CollectFindings admits only Error and Warning messages, so whatever is not a violation
        // is a warning.
        var warnings= group.Count() - violations.Count;
        var values= new List<string> { locMessageClasses.GetText(group.Key, this.Language), violations.Count > 0 ? violations.Count.ToString() : "", severe > 0 ? severe.ToString() : "" };
        if (withWarnings) values.Add(warnings > 0 ? warnings.ToString() : "");
        // A row turns red when the class has at least one severe violation; zero counts are left
        // blank.
        this.WriteTableRow(doc, widths, this.FontSmall, severe > 0 ? SKColors.Red : SKColors.Black, bg, values.ToArray());
      }

      doc.BeginItem(true, true);
      doc.Cursor.WriteSpace(null, 2, null, true, false);
    }

    /// <summary>
    /// Gathers one driver's messages that pass every report filter, tagged with their regulation
    /// name; a driver with no evaluation yields an empty list.
    /// </summary>
    private List<Finding> CollectFindings(Driver driver)
    {
      var hidden= HiddenRegulations();
      var state= this.StateFilter();
      var result= new List<Finding> { };
      foreach (var evaluation in driver.Evaluation?.RegulationEvaluations ?? new List<DriverRegulationEvaluation>())
      {
        if (hidden.Contains(evaluation.Regulation.Name)) continue;
        foreach (var message in evaluation.Messages)
        {
          // Keeps messages that overlap the open interval (timeBegin, timeEnd). A message ending
          // exactly at timeBegin is dropped, and one running from before timeBegin to after it is
          // kept.
          if (message.TimeBegin >= this.timeEnd || message.TimeEnd <= this.timeBegin) continue;
          var supports= message.Type == MessageType.Error || (message.Type == MessageType.Warning && this.IncludeWarnings());
          if (!supports) continue;
          // A message without a context counts as Open, so the SOLVED filter leaves it out.
          var messageState= message.REF_Context?.State ?? MessageState.Open;
          if (state == STATE_OPEN && messageState == MessageState.Solved) continue;
          if (state == STATE_SOLVED && messageState != MessageState.Solved) continue;
          result.Add(new Finding(message, evaluation.Regulation.Name));
        }
      }
      return result;
    }

    /// <summary>
    /// Writes one driver's full section; any exception inside it becomes a red error line, and the
    /// remaining drivers are still written.
    /// </summary>
    private void WriteDriver(Document doc, Driver driver, bool withName)
    {
      List<Finding> findings;
      try
      {
        findings= this.CollectFindings(driver);
        var violations= findings.Count(v => v.Message.Type == MessageType.Error);
        var others= findings.Count - violations;

        // Shaded header band: the employment range at 60% on the left and the finding counts at
        // 40% on the right, in red when there are violations.
        var cursor= doc.BeginItem(true, true).WithBackColor(new SKColor(232, 238, 245)).Cursor;
        cursor.Margin= new Margin(1.5F, 0.8F);
        if (withName)
        {
          cursor.Font= this.FontCaption;
          cursor.ForeColor= SKColors.Black;
          cursor.WriteLine(driver.PersonalInformation.FullName.ToString(), null, 100, Align.Left, true);
        }
        cursor.Font= this.FontSmall;
        cursor.ForeColor= SKColors.DimGray;
        cursor.Write(
          this.EmploymentRangeText(driver), 
          null, 
          60, 
          Align.Left, 
          true);
        cursor.ForeColor= violations > 0 ? SKColors.Red : SKColors.DimGray;
        cursor.Write(findings.Count != 0 
          ? locFindingsCount.GetText(this.Language, new List<bbLocParam>() { bbLocParam.Text(violations.ToString()), bbLocParam.Text(others.ToString()) }) 
          : this.L(locNoFindings), null, 40, Align.Right, true);
        cursor.Margin= new Margin();
        cursor.ForeColor= SKColors.Black;
        cursor.WriteLine("", null, null, Align.Left, true);

        doc.BeginItem(true, true);
        doc.Cursor.WriteSpace(null, 1, null, true, false);

        // A null evaluation gets no warning here; it simply produces no findings.
        if (driver.Evaluation != null && driver.Evaluation.State != DriverEvaluationState.Complete)
        {
          doc.BeginItem(true, true);
          doc.Cursor.Font= this.FontSmall;
          doc.Cursor.ForeColor= SKColors.Red;
          doc.Cursor.WriteLine(this.L(locEvaluationIncomplete), null, 100, Align.Left, true);
          doc.Cursor.ForeColor= SKColors.Black;
        }

        this.WriteRegulationPeriods(doc, driver);

        // The summary table is skipped when there are no findings, even if the option is on.
        if (this.ShowSummary() && findings.Count > 0) this.WriteSummary(doc, findings);

        if (findings.Count > 0)
          switch (this.Order())
          {
            // One flat list sorted by start time; each line shows both the legal reference and the
            // regulation.
            case ORDER_TIME:
              foreach (var item in findings.OrderBy(v => v.Message.TimeBegin))
                this.WriteFinding(doc, item, true, true);
              break;
            case ORDER_ARTICLE:
              // Groups are sorted by their reference text; the reference is in the group title, so
              // each finding shows only its regulation.
              foreach (var group in findings.GroupBy(this.LegalReference).OrderBy(v => v.Key))
              {
                this.WriteGroupTitle(doc, string.IsNullOrEmpty(group.Key) ? NO_REFERENCE : group.Key);
                if (this.ShowLegalNotes())
                    this.WriteLegalNotes(doc, group.Select(v => v.Message).ToList());
                foreach (var item in group.OrderBy(v => v.Message.TimeBegin))
                  this.WriteFinding(doc, item, true, false);
              }
              break;
            // NORM order: groups by regulation in the order they first appear, and the title
            // already names the regulation, so each finding shows only its legal reference.
            default:
              foreach (var group in findings.GroupBy(v => v.Regulation))
              {
                this.WriteGroupTitle(doc, this.NormName(group.Key));
                foreach (var item in group.OrderBy(v => v.Message.TimeBegin))
                  this.WriteFinding(doc, item, false, true);
              }
              break;
          }

        if (this.ShowBriefing()) this.WriteBriefing(doc);

        // With signatures off but the briefing on, a single "briefing received by" line is still
        // written.
        var statements= this.Statements();
        if (statements != STATEMENTS_NONE)
        {
          doc.BeginItem(true, true);
          doc.Cursor.WriteLine("", null, null, Align.Left, true);
          this.WriteSignatureBlock(doc, this.L(locSignatureDriver));
          if (statements == STATEMENTS_BOTH) this.WriteSignatureBlock(doc, this.L(locSignatureChecker));
        }
        else if (this.ShowBriefing())
        {
          this.WriteSignatureLine(doc, this.L(locBriefingReceived));
        }

        doc.BeginItem(true, true);
        doc.Cursor.WriteLine("", null, null, Align.Left, true);
      }
      catch (Exception e)
      {
        // Chyba u jednoho řidiče nezahodí zbytek reportu.
        doc.BeginItem(true, true);
        doc.Cursor.Font= this.FontSmall;
        doc.Cursor.ForeColor= SKColors.Red;
        doc.Cursor.WriteLine(ERROR_PREFIX + e.Message, null, null, Align.Left, true);
      }
    }

    /// <summary>
    /// Lists which regulations applied to the driver during the period, split into driving and rest
    /// times and others. If the timeline cannot be created, the block is left out without any
    /// message.
    /// </summary>
    private void WriteRegulationPeriods(Document doc, Driver driver)
    {
      DriverTimeline timeline;
      try { timeline= DriverTimeline.Create(driver, new DriverTimelineOptions() { Catalog= this.regulations }); }
      catch  { return; }

      var lines= new List<string> { };
      foreach (var group in new[]
      { (RegulationGroup.R561, locGroupDriving), (RegulationGroup.Others, locGroupOthers) })
      {
        var periods= timeline.RegulationPeriods(group.Item1, this.timeBegin, this.timeEnd).Where(v => !string.IsNullOrEmpty(v.RegulationName)).ToList();
        if (periods.Count == 0) continue;
        // A group with one period shows only the name; with several periods each name gets its
        // interval clipped to the report period, so a period starting before timeBegin shows
        // timeBegin.
        var names= periods.Select(v => periods.Count == 1 ? this.NormName(v.RegulationName) 
          : this.NormName(v.RegulationName) + "(" + this.FMT_INTERVAL(v.From < this.timeBegin ? this.timeBegin : v.From, v.To > this.timeEnd ? this.timeEnd : v.To) + ")");
        lines.Add(this.L(group.Item2) + SEPARATOR + string.Join(";", names));
      }
      // When neither group has a named period, nothing is written.
      if (lines.Count == 0) return;
      
      doc.BeginItem(true, true);
      var cursor= doc.Cursor;
      cursor.Font= this.FontSmall;
      cursor.ForeColor= SKColors.SteelBlue;
      foreach (var line in lines)
        cursor.WriteLine(line, null, 100, Align.Left, true);
      cursor.ForeColor= SKColors.Black;
    }

    /// <summary>
    /// Collects the first citation and the recommendation for each distinct MessageID, using that
    /// ID's first message for the class, and drops duplicate texts.
    /// </summary>
    private void WriteLegalNotes(Document doc, List<Message> messages)
    {
      var citations= new List<string>();
      var recommendations= new List<string>();
      foreach (var message in messages.GroupBy(v => v.MessageID).Select(v => v.First()))
      {
        var citation= locMessageHelp.Citations(message.MessageID, this.Language).FirstOrDefault();
        if (citation != null && !string.IsNullOrWhiteSpace(citation.Text) && !citations.Contains(citation.Text)) citations.Add(citation.Text);
        var recommendation= locMessageHelp.Recommendation(message.MessageID, message.Class, this.Language);
        if (!string.IsNullOrWhiteSpace(recommendation) && !recommendations.Contains(recommendation)) recommendations.Add(recommendation);
      }
      // The shaded box is skipped when there is neither a citation nor a recommendation.
      if (citations.Count == 0 && recommendations.Count == 0) return;

      var cursor= doc.BeginItem(true, true).WithBackColor(new SKColor(243, 246, 250)).Cursor;
      cursor.Font= this.FontSmall;
      cursor.Margin= new Margin(1.5F, 0.5F);
      // All citations are written first in gray, then the recommendations in steel blue.
      foreach (var item in citations) { cursor.ForeColor= SKColors.DimGray; cursor.WriteLine(this.L(locCitation) + SEPARATOR + item, null, 100, Align.Left, true); }
      foreach (var item in recommendations) { cursor.ForeColor= SKColors.SteelBlue; cursor.WriteLine(this.L(locRecommendation) + SEPARATOR + item, null, 100, Align.Left, true); }
      cursor.Margin= new Margin();
      cursor.ForeColor= SKColors.Black;
      cursor.WriteLine("", null, null, Align.Left, true);
    }

    private void WriteGroupTitle(Document doc, string title)
    {
      doc.BeginItem(true, true);
      var c= doc.Cursor;
      c.Font= this.FontBold;
      c.ForeColor= SKColors.Black;
      // Moves down one unit so that each group title is set apart from the group above.
      c.Move(0, 1, null);
      c.WriteLine(title, null, 100, Align.Left, true);
    }

    /// <summary>
    /// First line: the time range at 30%, the references at 52% in gray and the severity at 16%,
    /// with warnings leaving out the severity. Second line: the message text indented to 6, red for
    /// violations and gray for warnings.
    /// </summary>
    private void WriteFinding(Document doc, Finding finding, bool withRegulation, bool withReference= true)
    {
      var message= finding.Message;
      var warning= message.Type == MessageType.Warning;

      doc.BeginItem(true, true);
      var cursor= doc.Cursor;
      cursor.Font= this.FontSmall;
      cursor.ForeColor= SKColors.Black;
      cursor.MoveTo(null, null, 2);
      cursor.Write(this.FMT(message.TimeBegin, DateTimeFmt.DateTime, true) + " - " + this.FMT(message.TimeEnd, DateTimeFmt.DateTime, true), null, 30, Align.Left, true);
      var refs= new List<string>();
      // Empty references are filtered out below, so a missing reference or regulation name leaves
      // no gap.
      if (withReference) refs.Add(message.GetLegalReferenceText(this.Language));
      if (withRegulation) refs.Add(this.NormName(finding.Regulation));
      cursor.ForeColor= SKColors.Gray;
      cursor.Write(string.Join("", refs.Where(z => !string.IsNullOrEmpty(z))), null, 52, Align.Left, true);
      cursor.ForeColor= SKColors.Black;
      if (!warning)
        cursor.Write(this.FMT(message.Severity), null, 16, Align.Right, true);
      cursor.NewLine(null, null, null);

      cursor.Font= this.FontNormal;
      cursor.ForeColor= warning ? SKColors.Gray : SKColors.Red;
      cursor.MoveTo(null, null, 6);
      cursor.Write(message.GetText(this.Language), null, 94, Align.Left, true);

      // The comment line is added only when comments are on and the message context has a
      // non-blank comment.
      if (this.showComments)
      {
        if (!string.IsNullOrWhiteSpace(message.REF_Context?.Comment))
        {
          cursor.NewLine(null, null, null);
          cursor.Font= this.FontSmall;
          cursor.ForeColor= SKColors.Gray;
          cursor.MoveTo(null, null, 6);
          cursor.Write(this.L(locCommentPrefix) + SEPARATOR + message.REF_Context.Comment, null, 94, Align.Left, true);
        }
      }

      cursor.ForeColor= SKColors.Black;
      cursor.NewLine(null, null, null);
      cursor.WriteSpace(null, 2, null, true, false);
    }

    /// <summary>
    /// Shaded box with a bold heading and the full briefing text; the margin is reset afterwards.
    /// </summary>
    private void WriteBriefing(Document doc)
    {
      var body= doc.BeginItem(true, true).WithBackColor(new SKColor(243, 246, 250)).Cursor;
      body.Margin= new Margin(1.5F, 0.8F);
      body.Font= this.FontBold;
      body.ForeColor= SKColors.Black;
      body.WriteLine(this.L(locBriefing), null, 100, Align.Left, true);
      body.Font= this.FontNormal;
      body.WriteLine(this.BriefingText(), null, 100, Align.Left, true);
      body.Margin= new Margin();
    }

    /// <summary>
    /// The title is right-aligned in the first 29% and followed by a dotted line covering the
    /// remaining 70% from position 30.
    /// </summary>
    private void WriteSignatureLine(Document doc, string title)
    {
      doc.BeginItem(true, true);
      doc.Cursor.Font= this.FontNormal;
      doc.Cursor.WriteLine("", null, null, Align.Left, true);
      doc.Cursor.Write(title, null, 29, Align.Right, true);
      doc.Cursor.MoveTo(null, null, 30);
      doc.Cursor.WriteLineItem(0.25F, null, 70, null, LineItemStyle.Dotted, true);
    }

    /// <summary>
    /// Like WriteSignatureLine, but with three dotted lines for longer entries.
    /// </summary>
    private void WriteSignatureBlock(Document doc, string title)
    {
      doc.BeginItem(true, true);
      doc.Cursor.Font= this.FontNormal;
      doc.Cursor.WriteLine("", null, null, Align.Left, true);
      doc.Cursor.Write(title, null, 29, Align.Right, true);
      doc.Cursor.WriteLine((Item)null, Align.Left, false);
      for (int i= 0; i < 3; i++)
      {
        doc.Cursor.MoveTo(null, null, 30);
        doc.Cursor.WriteLineItem(0.25F, null, 70, null, LineItemStyle.Dotted, true);
        // Line breaks go between the three dotted lines but not after the last, so the caller
        // decides what follows.
        if (i < 2) doc.Cursor.WriteLine("", null, null, Align.Left, true);
      }
    }
  }
}
