/*
 * Builds a prioritized list of driver and vehicle tasks from one dashboard load, in two passes: a
 * parameter page first, then, once IsParamsPrepared is set, the task list itself. Build reads the
 * day limits into instance fields, and GatherEntities then filters drivers and vehicles by
 * selection, archive flag and exclusion keys and asks DriverTasks, VehicleTasks and AddDocument to
 * turn dates and counts into TaskItems with an urgency. Build then applies the hidden-kind filter,
 * writes an overview table, and lists the tasks grouped either by task kind or by entity.
 * OnItemClick edits the parameters behind each clickable row and writes the clicked task or entity
 * keys into the EXCLUDED parameter. GatherEntities reads those same keys on the next build to hide
 * what was clicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.ReporterEngine;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Reports;
using SkiaSharp;

namespace lornerex.NorvaBex.Core.Reports
{
   /// <summary>
   /// Uses rep_Base members such as P, P_INT, SetParam, L, FMT, UtcTime, Token, API, UI and the
   /// Write* helpers. Overrides GetReportInfo for metadata, Build for rendering and OnItemClick for
   /// parameter edits.
   /// </summary>
   public class rep_Tasks_00 : lornerex.NorvaBex.Reports.rep_Base
   {
      /// <summary>
      /// Holds exclusion keys joined by PRM_SEP. Each key is either an entity row key, which hides
      /// the whole driver or vehicle, or a row key plus PRM_KEY_SEP plus a task key, which hides
      /// one task.
      /// </summary>
      public const string PRM_EXCLUDED = "EXCLUDED";
      /// <summary>
      /// IsByTask compares the stored value with MODE_TASK only. MODE_ENTITY, and any other value,
      /// therefore selects grouping by entity.
      /// </summary>
      public const string PRM_GROUP = "GROUP";
      /// <summary>
      /// Holds TaskKind member names, or numbers, separated by ';'. kindsSel parses them back into
      /// the set of hidden kinds.
      /// </summary>
      public const string PRM_HIDDEN_KINDS = "HIDDEN_KINDS";
      /// <summary>
      /// Has no declared parameter and is never written. It only names the kinds row on the
      /// parameter page, so a click on that row reaches the PRM_KINDS case in OnItemClick.
      /// </summary>
      const string PRM_KINDS = "kinds";
      // Task keys: the part of a per-task exclusion key after PRM_KEY_SEP.
      const string PRM_KIND_VIOLATIONS = "KIND_VIOLATIONS";
      /// <summary>
      /// Serves as the task key for TaskKind.Undocumented tasks, which DriverTasks raises from
      /// UnknownActive.
      /// </summary>
      const string PRM_KIND_OFFLINE = "KIND_OFFLINE";
      const string PRM_KIND_DEPARTURE = "KIND_DEPARTURE";
      const string PRM_KIND_CARD_DOWNLOAD = "KIND_CARD_DOWNLOAD";
      const string PRM_KIND_CONFIG = "KIND_CONFIG";
      const string PRM_KIND_CARD_EXPIRY = "KIND_CARD_EXPIRY";
      /// <summary>
      /// Each driver document gets its own key, so the user can exclude every document of the same
      /// driver separately, even though all of them share TaskKind.DriverDocs.
      /// </summary>
      const string PRM_KIND_DRV_ADR = "KIND_DRV_ADR";
      const string PRM_KIND_DRV_RIDICCARD = "KIND_DRV_RIDICCARD";
      const string PRM_KIND_DRV_DRIVER_LICENSE = "KIND_DRV_DRIVER_LICENSE";
      const string PRM_KIND_DRV_IDENTITY_CARD = "KIND_DRV_IDENTITY_CARD";
      const string PRM_KIND_DRV_PASSPORT = "KIND_DRV_PASSPORT";
      const string PRM_KIND_DRV_EXAMINATION = "KIND_DRV_EXAMINATION";
      const string PRM_KIND_DRV_PSYCHO_TEST = "KIND_DRV_PSYCHO_TEST";
      const string PRM_KIND_DRV_NIGHT_WORK_EXAMINATION = "KIND_DRV_NIGHT_WORK_EXAMINATION";
      /// <summary>
      /// Vehicle document keys follow the same pattern. PRM_KIND_VEH_SERVICE is the key for the
      /// service date, which AddDocument words differently.
      /// </summary>
      const string PRM_KIND_VEH_CALIBRATION = "KIND_VEH_CALIBRATION";
      const string PRM_KIND_VEH_STK = "KIND_VEH_STK";
      const string PRM_KIND_VEH_EMISSION = "KIND_VEH_EMISSION";
      const string PRM_KIND_VEH_SERVICE = "KIND_VEH_SERVICE";
      /// <summary>
      /// These two values are the only options the PRM_GROUP picker offers. Either of them is
      /// stored verbatim in the parameter.
      /// </summary>
      const string MODE_ENTITY = "ENTITY";
      const string MODE_TASK = "TASK";
      /// <summary>
      /// Each limit name is declared in GetReportInfo with its DEFAULT_ value as a string. Build
      /// reads it back with P_INT and the same default as the fallback.
      /// </summary>
      public const string PRM_LIMIT_CARD_DOWNLOAD_WARN = "LIMIT_CARD_DOWNLOAD_WARN";
      public const string PRM_LIMIT_CARD_EXPIRY_WARN = "LIMIT_CARD_EXPIRY_WARN";
      public const string PRM_LIMIT_DOCUMENT_WARN = "LIMIT_DOCUMENT_WARN";
      public const string PRM_LIMIT_VEHICLE_DOWNLOAD_WARN = "LIMIT_VEHICLE_DOWNLOAD_WARN";
      public const string PRM_LIMIT_CALIBRATION_WARN = "LIMIT_CALIBRATION_WARN";
      /// <summary>
      /// These fixed thresholds decide when an overdue download becomes a violation. Unlike the
      /// limits below, they are not report parameters.
      /// </summary>
      const int DEFAULT_LIMIT_EXCESSIVE_PERIOD_NOT_SENT_RECORDS = 28;
      const int DEFAULT_LIMIT_EXCESSIVE_PERIOD_NOT_SENT_RECORDSVEHICLE = 90;

      /// <summary>
      /// All limits are in days. They are compared with day differences that have been cast to int,
      /// which truncates toward zero.
      /// </summary>
      const int DEFAULT_LIMIT_CARD_DOWNLOAD_WARN = 14;
      const int DEFAULT_LIMIT_CARD_EXPIRY_WARN = 84;
      const int DEFAULT_LIMIT_DOCUMENT_WARN = 30;
      const int DEFAULT_LIMIT_VEHICLE_DOWNLOAD_WARN = 30;
      const int DEFAULT_LIMIT_CALIBRATION_WARN = 90;

      /// <summary>
      /// Build sets these five fields at its start from the limit parameters. DriverTasks,
      /// VehicleTasks and AddDocument read them, so they are valid only after Build has begun in
      /// the same instance.
      /// </summary>
      int daysWarn;
      /// <summary>
      /// daysCard is the card expiry warning window and daysValid is the driver and vehicle
      /// document window.
      /// </summary>
      int daysCard;
      int daysValid;
      /// <summary>
      /// daysDl is the vehicle download warning limit and daysCal is the calibration warning
      /// window.
      /// </summary>
      int daysDl;
      int daysCal;

      /// <summary>
      /// Serves as the document name, the header title and the report caption in both passes, and
      /// as the report name in GetReportInfo.
      /// </summary>
      internal static readonly bbLoc LOC_Name =
         new bbLoc("Task List", "Úkoly", bbLocalizationPriority.Property, "name");

      /// <summary>
      /// GetReportInfo reads this only through GetText, as the report description.
      /// </summary>
      static readonly bbLoc LOC_Description =
         new bbLoc(
            "Aggregated, prioritized list of driver and vehicle tasks that need attention. Tasks are derived from the current status of driver cards (expiring cards, violations), unsent recordings and vehicle units data (next inspection, download), and driver/vehicle document validity. Each task links to the relevant report or module.",
            "Souhrnný, hierarchizovaný seznam aktivit ovladačů a vozidel, které vyžadují pozornost. Aktivity jsou odvozeny ze stavu karet ovladačů (končící platnost karet, porušení předpisů), z nevyvedených záznamů a dat jednotek vozidel (další kontrola, vyvedení) a z platnosti dokladů ovladačů/vozidel. Každá aktivita je propojena s příslušným výkazem nebo modulem.",
            bbLocalizationPriority.Property, "description");

      static readonly bbLoc id_by_drivers = new bbLoc("Drivers", "Řidiči", bbLocalizationPriority.Property, "section");
      static readonly bbLoc id_by_vehicles = new bbLoc("Vehicles", "Vozidla", bbLocalizationPriority.Property, "section");
      static readonly bbLoc id_deleted = new bbLoc("Removed items", "Odebrané položky", bbLocalizationPriority.Property, "parameter");
      static readonly bbLoc id_none = new bbLoc("none", "žádné", bbLocalizationPriority.Property, "parameter value");
      static readonly bbLoc id_items = new bbLoc("items", "položek", bbLocalizationPriority.Property, "count");
      static readonly bbLoc LOC_ClickItemToChangeBlock = new bbLoc("Click an item to remove it from the list.", "Kliknutím na položku ji odeberete ze seznamu.", bbLocalizationPriority.Property, "hint");
      static readonly bbLoc LOC_Empty = new bbLoc("There are no tasks.", "Nejsou žádné úkoly.", bbLocalizationPriority.Property, "message");
      static readonly bbLoc LOC_LastTaskList = new bbLoc("Generated", "Vytvořeno", bbLocalizationPriority.Property, "parameter");
      static readonly bbLoc id_card_warning = new bbLoc("Card data have never been downloaded.", "Data z karty nebyla nikdy stažena.", bbLocalizationPriority.Property, "card task");
      /// <summary>
      /// Ltf fills {0} with the formatted last download date and {1} with the whole days since
      /// then.
      /// </summary>
      static readonly bbLoc id_fmt_card_warning = new bbLoc("Card data last downloaded on {0} ({1} days ago).", "Data z karty naposledy stažena {0} (před {1} dny).", bbLocalizationPriority.Property, "card task format");
      static readonly bbLoc id_config_missing = new bbLoc("Driver is not configured.", "Řidič není nastaven.", bbLocalizationPriority.Property, "config task");
      /// <summary>
      /// The expired form takes only the date. The warning form below also takes the days left.
      /// </summary>
      static readonly bbLoc id_fmt_card_replace_expired = new bbLoc("Driver card expired on {0}.", "Platnost karty řidiče skončila {0}.", bbLocalizationPriority.Property, "card expiry format");
      static readonly bbLoc id_fmt_card_replace = new bbLoc("Driver card expires on {0} (in {1} days).", "Platnost karty řidiče končí {0} (za {1} dní).", bbLocalizationPriority.Property, "card expiry warning format");
      /// <summary>
      /// Arguments, in order: the localized document name, the formatted date and, for the warning
      /// form, the whole days left.
      /// </summary>
      static readonly bbLoc id_fmt_documentexpired = new bbLoc("{0} expired on {1}.", "{0}: platnost skončila {1}.", bbLocalizationPriority.Property, "document expired format");
      static readonly bbLoc id_fmt_document_warning = new bbLoc("{0} expires on {1} (in {2} days).", "{0}: platnost končí {1} (za {2} dní).", bbLocalizationPriority.Property, "document warning format");
      static readonly bbLoc id_fmt_departure = new bbLoc("Employment ended on {0}, card data have not been downloaded since.", "Pracovní poměr skončil {0}, data z karty od té doby nebyla stažena.", bbLocalizationPriority.Property, "departure format");
      /// <summary>
      /// {0} is the count of active errors or unknown periods from the evaluation overview.
      /// </summary>
      static readonly bbLoc id_fmt_violations = new bbLoc("Unchecked violations: {0}", "Nezkontrolovaná porušení: {0}", bbLocalizationPriority.Property, "violations format");
      static readonly bbLoc id_fmt_unknown = new bbLoc("Undocumented periods: {0}", "Nedoložená období: {0}", bbLocalizationPriority.Property, "undocumented format");
      static readonly bbLoc id_driver_adr = new bbLoc("ADR certificate", "Osvědčení ADR", bbLocalizationPriority.Property, "driver document");
      static readonly bbLoc id_driver_pkp = new bbLoc("Professional competence card", "Průkaz profesní způsobilosti", bbLocalizationPriority.Property, "driver document");
      static readonly bbLoc id_driver_license = new bbLoc("Driving licence", "Řidičský průkaz", bbLocalizationPriority.Property, "driver document");
      static readonly bbLoc id_driver_id = new bbLoc("Identity card", "Občanský průkaz", bbLocalizationPriority.Property, "driver document");
      static readonly bbLoc id_driver_passport = new bbLoc("Passport", "Cestovní pas", bbLocalizationPriority.Property, "driver document");
      static readonly bbLoc id_driver_medical = new bbLoc("Medical examination", "Lékařská prohlídka", bbLocalizationPriority.Property, "driver examination");
      static readonly bbLoc id_driver_psycho = new bbLoc("Psychological test", "Psychotest", bbLocalizationPriority.Property, "driver examination");
      static readonly bbLoc id_driver_night = new bbLoc("Night work examination", "Prohlídka pro noční práci", bbLocalizationPriority.Property, "driver examination");
      static readonly bbLoc id_vehicle_stk = new bbLoc("Technical inspection", "Technická kontrola", bbLocalizationPriority.Property, "vehicle document");
      static readonly bbLoc id_vehicle_emission = new bbLoc("Emission test", "Měření emisí", bbLocalizationPriority.Property, "vehicle document");
      static readonly bbLoc id_vehicle_warning = new bbLoc("Vehicle unit data have never been downloaded.", "Data z jednotky vozidla nebyla nikdy stažena.", bbLocalizationPriority.Property, "vehicle task");
      /// <summary>
      /// Same argument order as the card form: last download date, then whole days since.
      /// </summary>
      static readonly bbLoc id_fmt_vehicle_warning = new bbLoc("Vehicle unit data last downloaded on {0} ({1} days ago).", "Data z jednotky vozidla naposledy stažena {0} (před {1} dny).", bbLocalizationPriority.Property, "vehicle task format");
      static readonly bbLoc id_vehicle_calibration_missing = new bbLoc("Next calibration date is not set.", "Datum příští kalibrace není zadáno.", bbLocalizationPriority.Property, "calibration task");
      static readonly bbLoc id_fmt_calibration_expired = new bbLoc("Calibration expired on {0}.", "Platnost kalibrace skončila {0}.", bbLocalizationPriority.Property, "calibration expired format");
      static readonly bbLoc id_fmt_calibration = new bbLoc("Calibration due on {0} (in {1} days).", "Kalibrace do {0} (za {1} dní).", bbLocalizationPriority.Property, "calibration warning format");
      /// <summary>
      /// The expired service form takes the date only. The warning form takes the days first and
      /// the date second.
      /// </summary>
      static readonly bbLoc id_fmt_servicing1 = new bbLoc("Service was due on {0}.", "Servis měl proběhnout {0}.", bbLocalizationPriority.Property, "service expired format");
      static readonly bbLoc id_fmt_vehicle_warning1 = new bbLoc("Service due in {0} days ({1}).", "Servis za {0} dní ({1}).", bbLocalizationPriority.Property, "service warning format");
      static readonly bbLoc id_card_download = new bbLoc("Card download", "Stažení karty", bbLocalizationPriority.Property, "task kind");
      static readonly bbLoc id_departure = new bbLoc("Departure", "Odchod řidiče", bbLocalizationPriority.Property, "task kind");
      static readonly bbLoc id_config = new bbLoc("Configuration", "Nastavení", bbLocalizationPriority.Property, "task kind");
      static readonly bbLoc id_card_expiry = new bbLoc("Card expiry", "Platnost karty", bbLocalizationPriority.Property, "task kind");
      static readonly bbLoc id_driver_docs = new bbLoc("Driver documents", "Doklady řidiče", bbLocalizationPriority.Property, "task kind");
      static readonly bbLoc id_violations = new bbLoc("Violations", "Porušení", bbLocalizationPriority.Property, "task kind");
      static readonly bbLoc id_undocumented = new bbLoc("Undocumented periods", "Nedoložená období", bbLocalizationPriority.Property, "task kind");
      static readonly bbLoc id_vehicle_download = new bbLoc("Vehicle unit download", "Stažení jednotky vozidla", bbLocalizationPriority.Property, "task kind");
      static readonly bbLoc id_calibration = new bbLoc("Calibration", "Kalibrace", bbLocalizationPriority.Property, "task kind");
      static readonly bbLoc id_vehicle_docs = new bbLoc("Vehicle documents", "Doklady vozidla", bbLocalizationPriority.Property, "task kind");
      static readonly bbLoc id_legend = new bbLoc("Overview", "Přehled", bbLocalizationPriority.Property, "legend");
      static readonly bbLoc id_kind = new bbLoc("Task", "Úkol", bbLocalizationPriority.Property, "column");
      static readonly bbLoc id_violations_col = new bbLoc("Violations", "Porušení", bbLocalizationPriority.Property, "column");
      static readonly bbLoc id_attention_col = new bbLoc("Attention", "Pozornost", bbLocalizationPriority.Property, "column");
      static readonly bbLoc id_group = new bbLoc("Grouping", "Seskupení", bbLocalizationPriority.Property, "parameter");
      static readonly bbLoc id_mode_entity = new bbLoc("By driver and vehicle", "Podle řidičů a vozidel", bbLocalizationPriority.Property, "grouping mode");
      static readonly bbLoc LOC_GroupByEntityHint = new bbLoc("Tasks are listed under each driver and vehicle.", "Úkoly jsou uvedeny u jednotlivých řidičů a vozidel.", bbLocalizationPriority.Property, "grouping hint");
      static readonly bbLoc LOC_GroupByTaskKind = new bbLoc("By task kind", "Podle druhu úkolu", bbLocalizationPriority.Property, "grouping mode");
      static readonly bbLoc LOC_GroupByTaskKindHint = new bbLoc("Tasks are listed under each task kind.", "Úkoly jsou uvedeny u jednotlivých druhů úkolů.", bbLocalizationPriority.Property, "grouping hint");
      static readonly bbLoc id_all = new bbLoc("All drivers and vehicles", "Všichni řidiči a vozidla", bbLocalizationPriority.Property, "selection");
      static readonly bbLoc id_totals = new bbLoc("Violations are shown in red, items that need attention in orange.", "Porušení jsou zobrazena červeně, položky vyžadující pozornost oranžově.", bbLocalizationPriority.Property, "note");
      static readonly bbLoc id_kinds = new bbLoc("Task kinds", "Druhy úkolů", bbLocalizationPriority.Property, "parameter");
      static readonly bbLoc id_all_kinds = new bbLoc("all", "všechny", bbLocalizationPriority.Property, "parameter value");
      /// <summary>
      /// kindsText fills this with the shown count and the total count of kinds.
      /// </summary>
      static readonly bbLoc id_fmt_kinds_of = new bbLoc("{0} of {1}", "{0} z {1}", bbLocalizationPriority.Property, "parameter value format");
      static readonly bbLoc LOC_EmptyAll = new bbLoc("All tasks are hidden by the task kind filter.", "Všechny úkoly jsou skryty filtrem druhů úkolů.", bbLocalizationPriority.Property, "message");

      /// <summary>
      /// Violation marks, and violation counts in the overview table, are drawn in this color.
      /// </summary>
      static readonly SKColor _COL_VIOLATION = new SKColor(198, 40, 40);
      /// <summary>
      /// Attention marks and attention counts use this color. MarkColor returns it for any urgency
      /// other than Violation.
      /// </summary>
      static readonly SKColor _COL_ATTENTION = new SKColor(211, 107, 0);

      /// <summary>
      /// Describes the report and declares every stored parameter with its default. PRM_KINDS is
      /// left out because only PRM_HIDDEN_KINDS is stored.
      /// </summary>
      public override ReportInfo GetReportInfo(string language = null)
      {
         var report = new ReportInfo();

         report.ID = PROGID;
         GRP_UKOLY(report, language);
         report.SortOrder = 10;
         report.Name = LOC_Name.GetText(language);
         report.Description = LOC_Description.GetText(language);

         // An empty driver or vehicle selection leaves GatherEntities with no filter, so every
         // non-archived entity is included.
         report.Parameters.Add(new ReportParam {
                                                  Name = PRM_DRIVER_GROUPS,
                                                  Description = "Selected driver groups",
                                                  ParseType = ReportParamParseType.String,
                                                  Value = ""
                                               });
         report.Parameters.Add(new ReportParam {
                                                  Name = PRM_VEHICLE_GROUPS,
                                                  Description = "Selected vehicle groups",
                                                  ParseType = ReportParamParseType.String,
                                                  Value = ""
                                               });
         report.Parameters.Add(new ReportParam {
                                                  Name = PRM_DRIVERS,
                                                  Description = "Selected driver guids",
                                                  ParseType = ReportParamParseType.String,
                                                  Value = ""
                                               });
         report.Parameters.Add(new ReportParam {
                                                  Name = PRM_VEHICLES,
                                                  Description = "Selected vehicle guids",
                                                  ParseType = ReportParamParseType.String,
                                                  Value = ""
                                               });
         // Empty means no exclusions. OnItemClick clears the value back to empty when the user
         // restores removed items.
         report.Parameters.Add(new ReportParam {
                                                  Name = PRM_EXCLUDED,
                                                  Description = "Deleted items carried over from the client",
                                                  ParseType = ReportParamParseType.String,
                                                  Value = ""
                                               });
         // Empty means every task kind is shown.
         report.Parameters.Add(new ReportParam {
                                                  Name = PRM_HIDDEN_KINDS,
                                                  Description = "Task kinds hidden by clicking a filter chip",
                                                  ParseType = ReportParamParseType.String,
                                                  Value = ""
                                               });
         // MODE_TASK as the default matches the fallback in IsByTask, so a missing and a default
         // parameter render the same.
         report.Parameters.Add(new ReportParam {
                                                  Name = PRM_GROUP,
                                                  Description = "Aggregation mode: ENTITY or TASK",
                                                  ParseType = ReportParamParseType.String,
                                                  Value = MODE_TASK
                                               });
         report.Parameters.Add(new ReportParam {
                                                  Name = PRM_HEADER,
                                                  Description = "Report header",
                                                  ParseType = ReportParamParseType.String,
                                                  Value = HEADER_DEFAULT
                                               });
         // The limit parameters are parsed as integers. Their default strings are built from the
         // same constants that Build passes to P_INT.
         report.Parameters.Add(new ReportParam {
                                                  Name = PRM_LIMIT_CARD_DOWNLOAD_WARN,
                                                  Description = "Add a warning when the card data is not sent for the specified number of days",
                                                  ParseType = ReportParamParseType.Integer,
                                                  Value = (DEFAULT_LIMIT_CARD_DOWNLOAD_WARN).ToString()
                                               });
         report.Parameters.Add(new ReportParam {
                                                  Name = PRM_LIMIT_CARD_EXPIRY_WARN,
                                                  Description = "Add a warning when the cart is replaced by the specified number of days",
                                                  ParseType = ReportParamParseType.Integer,
                                                  Value = (DEFAULT_LIMIT_CARD_EXPIRY_WARN).ToString()
                                               });
         report.Parameters.Add(new ReportParam {
                                                  Name = PRM_LIMIT_DOCUMENT_WARN,
                                                  Description = "In addition, a warning appears in the specified number of days before the validity of the document ends.",
                                                  ParseType = ReportParamParseType.Integer,
                                                  Value = (DEFAULT_LIMIT_DOCUMENT_WARN).ToString()
                                               });
         report.Parameters.Add(new ReportParam {
                                                  Name = PRM_LIMIT_VEHICLE_DOWNLOAD_WARN,
                                                  Description = "Add a warning when the vehicle device dataset is not downloaded for the specified number of days",
                                                  ParseType = ReportParamParseType.Integer,
                                                  Value = (DEFAULT_LIMIT_VEHICLE_DOWNLOAD_WARN).ToString()
                                               });
         report.Parameters.Add(new ReportParam {
                                                  Name = PRM_LIMIT_CALIBRATION_WARN,
                                                  Description = "In addition, a warning appears in the specified number of days remaining until the next vehicle check specified in the vehicle registration",
                                                  ParseType = ReportParamParseType.Integer,
                                                  Value = (DEFAULT_LIMIT_CALIBRATION_WARN).ToString()
                                               });
         return report;
      }

      /// <summary>
      /// With only two Urgency members, any value that is not Violation gets the attention color.
      /// </summary>
      static SKColor MarkColor(Urgency u) => u == Urgency.Violation ? _COL_VIOLATION : _COL_ATTENTION;

      /// <summary>
      /// Any kind not listed here, including VehicleDocs, falls through to the vehicle documents
      /// label.
      /// </summary>
      string Label(TaskKind k) => L(k switch {
                                               TaskKind.Violations => id_violations,
                                               TaskKind.Undocumented => id_undocumented,
                                               TaskKind.Departure => id_departure,
                                               TaskKind.CardDownload => id_card_download,
                                               TaskKind.CardExpiry => id_card_expiry,
                                               TaskKind.DriverDocs => id_driver_docs,
                                               TaskKind.Config => id_config,
                                               TaskKind.VehicleDownload => id_vehicle_download,
                                               TaskKind.Calibration => id_calibration,
                                               _ => id_vehicle_docs
                                            });

      /// <summary>
      /// Exclusions are a ';'-separated list. Blanks and surrounding spaces are dropped, and
      /// duplicates collapse in the set.
      /// </summary>
      HashSet<string> excludedSet() => new HashSet<string>((P(PRM_EXCLUDED) ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).Where(x => x.Length > 0));

      /// <summary>
      /// Converts each argument to a text parameter with ToString, turning null into an empty
      /// string, and passes them in order to GetText for the current Language.
      /// </summary>
      string Ltf(bbLoc locText, params object[] args)
      {
         List<bbLocParam> prms = args.Select(x => new bbLocParam(bbLocParamType.Text, x?.ToString() ?? "", null)).ToList();
         return locText.GetText(Language, prms);
      }

      /// <summary>
      /// Returns the hidden kinds, not the visible ones. An empty or missing parameter yields an
      /// empty set, so every kind stays visible.
      /// </summary>
      HashSet<TaskKind> kindsSel()
      {
         var r = new HashSet<TaskKind>();
         // Unknown or misspelled kind names are ignored silently. Enum.TryParse also accepts
         // numeric strings, which map to the enum values.
         foreach (string s in (P(PRM_HIDDEN_KINDS) ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries)) {
            // Trimming lets names with spaces around the separator still parse. Duplicate names
            // collapse in the set.
            if (Enum.TryParse(s.Trim(), out TaskKind tk)) r.Add(tk);
         }

         return r;
      }

      /// <summary>
      /// Yields "all" when nothing is hidden. Otherwise it yields shown of total, for example "8 of
      /// 10" when two of the ten TaskKind members are hidden.
      /// </summary>
      string kindsText()
      {
         // The count of kinds comes from the enum, so a newly added TaskKind is automatically
         // counted and offered in the kind picker.
         int total = Enum.GetValues<TaskKind>().Length;
         // Because kindsSel returns a set of valid enum values, shown can't drop below zero.
         int shown = total - kindsSel().Count;
         if (shown != total)
            return Ltf(id_fmt_kinds_of, shown, total);
         return L(id_all_kinds);
      }

      /// <summary>
      /// A missing GROUP parameter means grouping by task kind, which matches the declared default.
      /// </summary>
      bool IsByTask => (P(PRM_GROUP) ?? MODE_TASK) == MODE_TASK;

      string GroupModeText() => IsByTask ? L(LOC_GroupByTaskKind) : L(id_mode_entity);

      /// <summary>
      /// FMT is called here without a format argument, while the parameter page passes
      /// DateTimeFmt.DateTime explicitly.
      /// </summary>
      string GeneratedText() => L(LOC_LastTaskList) + " " + FMT(UtcTime);

      /// <summary>
      /// On each call, reads the limits and the exclusions, then renders either the parameter page
      /// or the task list into one new A4 document.
      /// </summary>
      public override async Task Build(lornerex.App.ReporterEngine.Reporter reporter)
      {
         // The limits are read before the branch, so the fields are ready before GatherEntities
         // runs below.
         daysWarn = P_INT(PRM_LIMIT_CARD_DOWNLOAD_WARN, DEFAULT_LIMIT_CARD_DOWNLOAD_WARN);
         daysCard = P_INT(PRM_LIMIT_CARD_EXPIRY_WARN, DEFAULT_LIMIT_CARD_EXPIRY_WARN);
         daysValid = P_INT(PRM_LIMIT_DOCUMENT_WARN, DEFAULT_LIMIT_DOCUMENT_WARN);
         daysDl = P_INT(PRM_LIMIT_VEHICLE_DOWNLOAD_WARN, DEFAULT_LIMIT_VEHICLE_DOWNLOAD_WARN);
         daysCal = P_INT(PRM_LIMIT_CALIBRATION_WARN, DEFAULT_LIMIT_CALIBRATION_WARN);
         // Computed once and used both for the removed-items count on the parameter page and for
         // filtering in GatherEntities.
         var excluded = excludedSet();

         // The first pass only renders the parameter page and returns. The dashboard is loaded
         // only after the user confirms, which sets IsParamsPrepared.
         if (!IsParamsPrepared) {
            // Marks this build as the parameter view. The task list branch never sets this flag.
            IsParamsView = true;
            lornerex.App.ReporterEngine.Document doc = reporter.AddDocumentA4("r text caption param report base", 10);
            doc.Name = L(LOC_Name);
            Cursor cur = WriteHeader(doc, CompanyName, L(LOC_Name)).Cursor;
            cur.Move((MM)0, (MM)4);

            // A null parameter name leaves this row without a click target. It only shows when the
            // list is generated.
            WriteParamRow(cur, L(LOC_LastTaskList), FMT(UtcTime, rep_Base.DateTimeFmt.DateTime), null);
            WriteTimeZoneParamRow(cur);

            // Each row passes its parameter name as the click name, so clicks reach the matching
            // case in OnItemClick.
            WriteParamRow(cur, L(LOC_ParamDrivers), DriversRowText(), PRM_DRIVERS);
            WriteParamRow(cur, L(LOC_ParamVehicles), VehiclesRowText(), PRM_VEHICLES);
            WriteParamRow(cur, L(id_group), GroupModeText(), PRM_GROUP);
            // PRM_KINDS is only a click target. The stored value lives in PRM_HIDDEN_KINDS,
            // written in OnItemClick.
            WriteParamRow(cur, L(id_kinds), kindsText(), PRM_KINDS);

            // Shows, for example, "3 items" for three stored keys. A click on this row reaches the
            // PRM_EXCLUDED case, which clears them all at once.
            WriteParamRow(cur, L(id_deleted), excluded.Count > 0 ? $"{excluded.Count} {L(id_items)}" : L(id_none), PRM_EXCLUDED);

            WriteParamRow(cur, L(LOC_Header), HeaderDetailText(P_HEADER()), PRM_HEADER);
            WriteUpdateButton(cur);
            WriteFooter(doc, PROGID);
            // On this pass the second caption argument is the localized report name. The task list
            // pass uses the formatted time.
            SetReportCaption(L(LOC_Name), LOC_Name.GetText(Language));
            // Returning here keeps the parameter pass from calling the dashboard API.
            return;
         }

         lornerex.App.ReporterEngine.Document doc1 = reporter.AddDocumentA4("r text caption param report base", 10);
         doc1.Name = L(LOC_Name);

         // Any failure in loading or rendering is shown as a red error line in the document
         // instead of propagating. The caption is still set afterwards.
         try {
            // Loads the whole dashboard with the session Token. Selection, archive and exclusion
            // filtering then happen locally in GatherEntities.
            API_DashBoardLoad_Response resp = await API.DashBoardLoad(new API_DashBoardLoad_Request {
                                                                                                      Token = Token
                                                                                                   });
            // GatherEntities uses ?. on data, so a null dashboard produces no entities rather than
            // an error there.
            DashBoard data = resp.Dashboard;

            // Exclusions are already applied at this point. Only the kind filter remains.
            List<Entity> entities = GatherEntities(data, excluded);

            var captionInfo = new List<(string, string)> {
                                                            ($"{L(id_group)}: {GroupModeText()}", null)
                                                         };
            // Removed items and kind filter entries are added to the caption only when they differ
            // from the defaults.
            if (excluded.Count > 0)
               captionInfo.Add(($"{L(id_deleted)}: {excluded.Count}", null));
            if (kindsSel().Count > 0)
               captionInfo.Add(($"{L(id_kinds)}: {kindsText()}", null));

            // The time zone entry always comes last in the caption list.
            captionInfo.Add((TIME_ZONE_SHORT(UtcTime), null));
            lornerex.App.ReporterEngine.Header head = WriteTitleHeader(doc1, CompanyName, L(LOC_Name), SelectionText(), GeneratedText(), captionInfo.ToArray());
            head.Cursor.Move((MM)0, (MM)2);
            // Draws a separator line under the title header before the task content.
            head.Cursor.WriteLineItem();

            WriteFooter(doc1, PROGID);

            HashSet<TaskKind> kindsS = kindsSel();
            // anyTasks is measured before the kind filter. This is what lets an empty result say
            // "all tasks hidden by the filter" instead of "there are no tasks".
            bool anyTasks = entities.Any(x => x.Tasks.Count > 0);
            // Entities are rebuilt with only the visible kinds, and entities left with no tasks
            // are dropped. This keeps section captions from appearing over empty groups.
            entities = entities.Select(x => x with {
                                                      Tasks = x.Tasks.Where(t => !kindsS.Contains(t.Kind)).ToList()
                                                   }).Where(x => x.Tasks.Count > 0).ToList();
            // The flat list feeds the overview table, so its counts match exactly the tasks
            // rendered below it.
            List<TaskItem> visible = entities.SelectMany(x => x.Tasks).ToList();

            // An empty result writes one centered message in a distinct color and then restores
            // black.
            if (visible.Count == 0) {
               Cursor cur = doc1.BeginItem().Cursor;
               cur.Font = FontNormal;
               cur.ForeColor = new SKColor(27, 94, 32);
               cur.Move((MM)0, (MM)6);
               // Picks between the two empty messages. For example, if every task is a Config task
               // and Config is hidden, anyTasks is true and LOC_EmptyAll is shown.
               cur.Write(L(anyTasks ? LOC_EmptyAll : LOC_Empty), width: 100, align: Align.Center);
               cur.ForeColor = SKColors.Black;
               doc1.EndItem();
            }
            else {
               // The click hint is shown only where a UI exists and is excluded from print,
               // because removing items needs OnItemClick, which returns Nothing without a UI.
               if (UI != null) {
                  Cursor cur1 = doc1.BeginItem().WithPreviewOnly(true).Cursor;
                  cur1.Font = FontSmall;
                  cur1.ForeColor = SKColors.Gray;
                  cur1.WriteLine(L(LOC_ClickItemToChangeBlock));
                  cur1.ForeColor = SKColors.Black;
               }

               // The overview table comes first, followed by the grouped task lines in whichever
               // layout IsByTask selects.
               WriteKindMenu(doc1, visible);
               if (IsByTask)
                  WriteByTaskKind(doc1, entities);
               else
                  WriteEntities(doc1, entities);

               // Closing note that explains the two mark colors, in small gray text.
               doc1.BeginItem();
               doc1.Cursor.Font = FontSmall;
               doc1.Cursor.ForeColor = SKColors.Gray;
               doc1.Cursor.WriteLine("");
               doc1.Cursor.WriteLine(L(id_totals), width: 100);
               doc1.Cursor.ForeColor = SKColors.Black;
            }
         }
         catch (Exception ex) {
            // Anything already written before the exception stays in the document, and the error
            // line is added after it.
            Cursor cur = doc1.BeginItem().Cursor;
            cur.Font = FontNormal;
            cur.ForeColor = SKColors.Red;
            cur.WriteLine("Error: " + ex.Message);
         }

         // The caption is set on both the success path and the error path, because the catch does
         // not rethrow.
         SetReportCaption(L(LOC_Name), FMT(UtcTime));
      }

      /// <summary>
      /// Returns the all-entities text only when both selections are blank. If only one is set,
      /// both row texts are joined with " / ".
      /// </summary>
      string SelectionText()
      {
         bool noDrivers = string.IsNullOrWhiteSpace(P(PRM_DRIVERS));
         bool noVehicles = string.IsNullOrWhiteSpace(P(PRM_VEHICLES));
         if (noDrivers & noVehicles)
            return L(id_all);
         return DriversRowText() + " / " + VehiclesRowText();
      }

      /// <summary>
      /// Violation (0) sorts before Attention (1), then the earliest due date comes first. Overdue
      /// and never-done items therefore lead each list.
      /// </summary>
      static List<TaskItem> Sort(IEnumerable<TaskItem> tasks) => tasks.OrderBy(t => t.Urgency).ThenBy(t => t.DueDate).ToList();

      /// <summary>
      /// Returns drivers ordered by FullName, then vehicles ordered by registration number. Only
      /// entities that keep at least one task after exclusion are included, with their tasks
      /// sorted.
      /// </summary>
      List<Entity> GatherEntities(DashBoard data, HashSet<string> excluded)
      {
         // A missing parameter gives a null set, which also means no selection filter.
         HashSet<string> selDrivers = P(PRM_DRIVERS)?.Split(';', StringSplitOptions.RemoveEmptyEntries).ToHashSet();
         HashSet<string> selVehicles = P(PRM_VEHICLES)?.Split(';', StringSplitOptions.RemoveEmptyEntries).ToHashSet();
         // An empty selection is treated like no selection, so all non-archived drivers are
         // included.
         if (selDrivers != null && selDrivers.Count == 0)
            selDrivers = null;
         if (selVehicles != null && selVehicles.Count == 0)
            selVehicles = null;

         // Drivers are matched against "driver prefix + identity". Vehicles, on line 387, are
         // matched against the event prefix, and that same string becomes Entity.Row. Clicking an
         // entity name therefore stores exactly the key tested here, which hides the whole driver
         // or vehicle.
         var drivers = (data?.Drivers ?? new List<DashBoardDriver>()).Where(d => !d.Archived && (selDrivers == null || selDrivers.Contains(d.Identity)) && ($"{PRM_DRIVER_PREFIX}{d.Identity}" is var key && !excluded.Contains(key)));
         var vehicles = (data?.Vehicles ?? new List<DashBoardVehicle>()).Where(v => !v.Archived && (selVehicles == null || selVehicles.Contains(v.Identity)) && ($"{PRM_EVENT_PREFIX}{v.Identity}" is var key2 && !excluded.Contains(key2)));

         var result = new List<Entity>();
         // Each driver's tasks are built, filtered by their per-task exclusion keys and sorted
         // before the driver is added.
         foreach (DashBoardDriver d0 in drivers.OrderBy(d => d.FullName)) {
            // Per-task exclusion keys have the form row + PRM_KEY_SEP + task key. TaskItem.Key is
            // therefore expected to be unique per kind within one entity. Vehicle downloads reuse
            // PRM_KIND_CARD_DOWNLOAD, which only works because vehicles never get a card-download
            // task.
            var tasks = Sort(DriverTasks(d0).Where(t => !excluded.Contains($"{PRM_DRIVER_PREFIX}{d0.Identity}{PRM_KEY_SEP}{t.Key}")));
            // A driver whose tasks were all excluded, or who has none, does not appear at all.
            if (tasks.Count > 0)
               result.Add(new Entity($"{PRM_DRIVER_PREFIX}{d0.Identity}", d0.FullName, d0.Identity, false, tasks));
         }

         // Vehicles without Identification or without a registration number sort by Identity
         // instead.
         foreach (DashBoardVehicle v0 in vehicles.OrderBy(v => v.Identification?.VehicleRegistrationNumber ?? v.Identity)) {
            var tasks = Sort(VehicleTasks(v0).Where(t => !excluded.Contains($"{PRM_EVENT_PREFIX}{v0.Identity}{PRM_KEY_SEP}{t.Key}")));
            // The displayed name falls back to Identity when the registration number is null or
            // empty.
            string name = string.IsNullOrEmpty(v0.Identification?.VehicleRegistrationNumber) ? v0.Identity : v0.Identification.VehicleRegistrationNumber;
            if (tasks.Count > 0)
               result.Add(new Entity($"{PRM_EVENT_PREFIX}{v0.Identity}", name, v0.Identity, true, tasks));
         }

         return result;
      }

      /// <summary>
      /// Returns the driver's tasks in creation order. GatherEntities sorts them afterwards.
      /// </summary>
      List<TaskItem> DriverTasks(DashBoardDriver d)
      {
         var list = new List<TaskItem>();
         // Every read from the overview uses ?., so a driver without one still gets tasks. Without
         // a download date, for example, lastDl is MinValue, which leads to the never-downloaded
         // task.
         DriverEvaluationOverview o = d.EvaluationOverview;

         // Violations and undocumented tasks get UtcTime as the due date, so they sort after
         // never-downloaded tasks, which have MinValue.
         if ((o?.ErrorsActive ?? 0) > 0)
            list.Add(new TaskItem(PRM_KIND_VIOLATIONS, TaskKind.Violations, Urgency.Violation, UtcTime, Ltf(id_fmt_violations, o.ErrorsActive)));

         if ((o?.UnknownActive ?? 0) > 0)
            list.Add(new TaskItem(PRM_KIND_OFFLINE, TaskKind.Undocumented, Urgency.Violation, UtcTime, Ltf(id_fmt_unknown, o.UnknownActive)));

         // DateTime.MinValue stands for "never downloaded" throughout this method.
         DateTime lastDl = o?.LastCardDownload ?? DateTime.MinValue;
         DateTime? endD = d.EmploymentEndDate;
         // A driver whose employment ended on or before now gets at most a departure task, and
         // only if the card was not downloaded after the end date. Download, config and card
         // expiry checks are skipped for such a driver, but document checks still run below.
         if (endD != null && endD != DateTime.MinValue && endD <= UtcTime) {
            // When no download exists, lastDl is DateTime.MinValue, so this is true and the
            // departure task is raised.
            if (lastDl < endD)
               list.Add(new TaskItem(PRM_KIND_DEPARTURE, TaskKind.Departure, Urgency.Violation, endD.Value, Ltf(id_fmt_departure, FMT(endD.Value))));
            // Returning here ends the method, so a driver whose employment has ended gets none of
            // the personal document checks further down.
            return list;
         }
         else {
            // A driver with no download gets a Violation with due date MinValue, which puts it at
            // the top of the driver's sorted list.
            if (lastDl == DateTime.MinValue)
               list.Add(new TaskItem(PRM_KIND_CARD_DOWNLOAD, TaskKind.CardDownload, Urgency.Violation, DateTime.MinValue, L(id_card_warning)));
            else {
               // Whole days, truncated. For example, 13.9 days since download gives 13, which
               // stays below the default warning limit of 14.
               var days = (int)(UtcTime - lastDl).TotalDays;
               // The warning starts at daysWarn, which is configurable, but escalation to
               // Violation uses the fixed 28 days. If daysWarn is set above 28, every warning is
               // already a violation.
               if (days >= daysWarn)
                  list.Add(new TaskItem(PRM_KIND_CARD_DOWNLOAD, TaskKind.CardDownload, days >= DEFAULT_LIMIT_EXCESSIVE_PERIOD_NOT_SENT_RECORDS ? Urgency.Violation : Urgency.Attention, lastDl, Ltf(id_fmt_card_warning, FMT(lastDl), days)));
            }

            // Configuration tasks are always Attention and use UtcTime as the due date.
            if (!d.IsConfigured)
               list.Add(new TaskItem(PRM_KIND_CONFIG, TaskKind.Config, Urgency.Attention, UtcTime, L(id_config_missing)));

            // A missing or MinValue card expiry produces no card expiry task.
            DateTime cardExpiry = o?.CardExpiry ?? DateTime.MinValue;
            if (cardExpiry != DateTime.MinValue) {
               // Truncation toward zero means 0.5 days left gives 0. An expiry that has already
               // passed is handled by the date comparison, not by this count.
               var cardDaysLeft = (int)(cardExpiry - UtcTime).TotalDays;
               // With the default 84 days, an expiry 84.5 days away gives 84 and an Attention
               // task, while 85 days gives no task.
               if (cardExpiry <= UtcTime)
                  list.Add(new TaskItem(PRM_KIND_CARD_EXPIRY, TaskKind.CardExpiry, Urgency.Violation, cardExpiry, Ltf(id_fmt_card_replace_expired, FMT(cardExpiry))));
               else if (cardDaysLeft <= daysCard)
                  list.Add(new TaskItem(PRM_KIND_CARD_EXPIRY, TaskKind.CardExpiry, Urgency.Attention, cardExpiry, Ltf(id_fmt_card_replace, FMT(cardExpiry), cardDaysLeft)));
            }
         }

         // A null PersonalDocuments passes null to every AddDocument call below, and each of those
         // calls then adds nothing.
         DriverDocuments doc = d.PersonalDocuments;
         AddDocument(list, TaskKind.DriverDocs, PRM_KIND_DRV_ADR, id_driver_adr, doc?.AdrValidUntil);
         AddDocument(list, TaskKind.DriverDocs, PRM_KIND_DRV_RIDICCARD, id_driver_pkp, doc?.ProfessionalCardValidUntil);
         AddDocument(list, TaskKind.DriverDocs, PRM_KIND_DRV_DRIVER_LICENSE, id_driver_license, doc?.DrivingLicenseValidUntil);
         AddDocument(list, TaskKind.DriverDocs, PRM_KIND_DRV_IDENTITY_CARD, id_driver_id, doc?.IdCardValidUntil);
         AddDocument(list, TaskKind.DriverDocs, PRM_KIND_DRV_PASSPORT, id_driver_passport, doc?.PassportValidUntil);
         AddDocument(list, TaskKind.DriverDocs, PRM_KIND_DRV_EXAMINATION, id_driver_medical, doc?.MedicalExamValidUntil);
         AddDocument(list, TaskKind.DriverDocs, PRM_KIND_DRV_PSYCHO_TEST, id_driver_psycho, doc?.PsychoTestValidUntil);
         AddDocument(list, TaskKind.DriverDocs, PRM_KIND_DRV_NIGHT_WORK_EXAMINATION, id_driver_night, doc?.NightWorkExamValidUntil);

         return list;
      }

      /// <summary>
      /// Vehicles get violations, download, calibration and document tasks only. There are no
      /// undocumented, departure or config checks for them.
      /// </summary>
      List<TaskItem> VehicleTasks(DashBoardVehicle v)
      {
         var list = new List<TaskItem>();
         VehicleEvaluationOverview o = v.EvaluationOverview;

         // Uses the same violations key and wording as drivers, but reads the vehicle overview.
         if ((o?.ErrorsActive ?? 0) > 0)
            list.Add(new TaskItem(PRM_KIND_VIOLATIONS, TaskKind.Violations, Urgency.Violation, UtcTime, Ltf(id_fmt_violations, o.ErrorsActive)));

         DateTime lastDl = o?.LastVehicleDownload ?? DateTime.MinValue;
         // A vehicle that has never been downloaded gets a Violation with due date MinValue, so it
         // sorts first.
         if (lastDl == DateTime.MinValue)
            list.Add(new TaskItem(PRM_KIND_CARD_DOWNLOAD, TaskKind.VehicleDownload, Urgency.Violation, DateTime.MinValue, L(id_vehicle_warning)));
         else {
            // With the defaults, 29 days gives no task, 30 to 89 days give Attention, and 90 days
            // or more give Violation.
            var days = (int)(UtcTime - lastDl).TotalDays;
            // Vehicle downloads escalate to Violation at a fixed 90 days, regardless of the
            // configured daysDl, which defaults to 30.
            if (days >= daysDl)
               list.Add(new TaskItem(PRM_KIND_CARD_DOWNLOAD, TaskKind.VehicleDownload, days >= DEFAULT_LIMIT_EXCESSIVE_PERIOD_NOT_SENT_RECORDSVEHICLE ? Urgency.Violation : Urgency.Attention, lastDl, Ltf(id_fmt_vehicle_warning, FMT(lastDl), days)));
         }

         // A missing calibration date is Attention with due date MaxValue, so it sorts after every
         // other attention task of the vehicle.
         DateTime nextCal = o?.NextCalibrationDate ?? DateTime.MinValue;
         if (nextCal == DateTime.MinValue)
            list.Add(new TaskItem(PRM_KIND_VEH_CALIBRATION, TaskKind.Calibration, Urgency.Attention, DateTime.MaxValue, L(id_vehicle_calibration_missing)));
         else {
            // Truncated toward zero, so a calibration 90.7 days away gives 90 and falls inside the
            // default 90-day window.
            var daysLeft = (int)(nextCal - UtcTime).TotalDays;
            // A past or current date is a Violation whatever daysLeft is. The warning branch
            // applies only to future dates.
            if (nextCal <= UtcTime)
               list.Add(new TaskItem(PRM_KIND_VEH_CALIBRATION, TaskKind.Calibration, Urgency.Violation, nextCal, Ltf(id_fmt_calibration_expired, FMT(nextCal))));
            else if (daysLeft <= daysCal)
               list.Add(new TaskItem(PRM_KIND_VEH_CALIBRATION, TaskKind.Calibration, Urgency.Attention, nextCal, Ltf(id_fmt_calibration, FMT(nextCal), daysLeft)));
         }

         VehicleDocuments doc = v.Documents;
         // StkValidUntil and EmissionValidUntil use the document wording, with the localized names
         // passed here.
         AddDocument(list, TaskKind.VehicleDocs, PRM_KIND_VEH_STK, id_vehicle_stk, doc?.StkValidUntil);
         AddDocument(list, TaskKind.VehicleDocs, PRM_KIND_VEH_EMISSION, id_vehicle_emission, doc?.EmissionValidUntil);
         // The service date has no document name. isDate selects the service wording instead of
         // the "{name} expires" format, and nameLoc is not read.
         AddDocument(list, TaskKind.VehicleDocs, PRM_KIND_VEH_SERVICE, null, doc?.ServiceDate, isDate: true);

         return list;
      }

      /// <summary>
      /// Adds at most one task per call, for one dated item. The key, the kind and either the name
      /// or the service wording are passed in, and urgency depends on daysValid and the current
      /// time.
      /// </summary>
      void AddDocument(List<TaskItem> list, TaskKind kind, string key, bbLoc nameLoc, DateTime? includedDate, bool isDate = false)
      {
         // A missing date, or DateTime.MinValue, means the document is not tracked and produces no
         // task.
         if (includedDate == null || includedDate == DateTime.MinValue)
            return;
         // Truncated toward zero. For example, 30.9 days left gives 30, which still raises
         // Attention with the default limit of 30.
         var daysLeft = (int)(includedDate.Value - UtcTime).TotalDays;
         // The check is days left, not days since. Expired documents always pass it, because their
         // daysLeft is zero or negative. For example, with the default 30: 31 days left gives no
         // task, 30 gives Attention, and a past date gives Violation.
         if (daysLeft > daysValid)
            return;
         // Whether a document has expired comes from the date comparison, not from daysLeft. A
         // date 0.5 days ahead gives daysLeft 0 and is still Attention, not Violation.
         bool expired = includedDate.Value <= UtcTime;
         Urgency u = expired ? Urgency.Violation : Urgency.Attention;
         // The same formatted date is used in both the expired wording and the warning wording.
         var d = FMT(includedDate.Value);
         string txt;
         // The service warning format puts the day count first and the date second, which is the
         // reverse of the document format.
         if (isDate)
            txt = expired ? Ltf(id_fmt_servicing1, d) : Ltf(id_fmt_vehicle_warning1, daysLeft, d);
         else {
            string name = L(nameLoc);
            // The warning form receives the name, the date and the days left, matching the {0},
            // {1} and {2} of id_fmt_document_warning.
            txt = expired ? Ltf(id_fmt_documentexpired, name, d) : Ltf(id_fmt_document_warning, name, d, daysLeft);
         }
         // The due date is the document date itself, so the soonest expiring documents sort first.
         list.Add(new TaskItem(key, kind, u, includedDate.Value, txt));
      }

      /// <summary>
      /// Padding for the overview table cells. WriteKindMenu resets the margin to an empty Margin
      /// after each row.
      /// </summary>
      static Margin CellMargin => new Margin(0.8f, 0f);

      /// <summary>
      /// Writes the overview table: a title, a header row, then one row per task kind that has
      /// visible tasks, with violation and attention counts.
      /// </summary>
      void WriteKindMenu(lornerex.App.ReporterEngine.Document doc, List<TaskItem> tasks)
      {
         // The column widths 60, 20 and 20 add up to 100, the same width as the title line.
         var widths = new[] { 60f, 20f, 20f };
         Cursor cur = doc.BeginItem().Cursor;

         cur.Font = FontBold;
         cur.ForeColor = SKColors.Black;
         cur.WriteLine(L(id_legend), width: 100);

         cur.Font = FontSmall;
         cur.ForeColor = SKColors.Gray;
         cur.Margin = CellMargin;
         cur.Write(L(id_kind), width: widths[0]);
         cur.Write(L(id_violations_col), width: widths[1], align: Align.Right);
         cur.Write(L(id_attention_col), width: widths[2], align: Align.Right);

         // The margin is reset before the new line and the rule, so neither of them is indented by
         // the cell padding.
         cur.Margin = new Margin();
         cur.NewLine();
         cur.WriteLineItem((MM)0.25f);

         // Kinds are ordered by enum value, so the order of the enum members sets the order of the
         // rows in the overview.
         foreach (IGrouping<TaskKind, TaskItem> kind in tasks.GroupBy(t => t.Kind).OrderBy(t => t.Key)) {
            // Since Urgency has only two members, the two counts together equal the number of
            // tasks in the kind group.
            var violations = kind.Count(t => t.Urgency == Urgency.Violation);
            var attention = kind.Count(t => t.Urgency == Urgency.Attention);

            // Each table row is started as its own document item.
            doc.BeginItem();
            cur = doc.Cursor;
            cur.Font = FontSmall;
            cur.Margin = CellMargin;
            cur.ForeColor = SKColors.Black;
            cur.Write(Label(kind.Key), width: widths[0]);
            cur.ForeColor = _COL_VIOLATION;
            // Zero counts are left blank so that only kinds with items of that urgency stand out.
            cur.Write(violations > 0 ? violations.ToString() : "", width: widths[1], align: Align.Right);
            cur.ForeColor = _COL_ATTENTION;
            cur.Write(attention > 0 ? attention.ToString() : "", width: widths[2], align: Align.Right);
            cur.Margin = new Margin();
            cur.ForeColor = SKColors.Black;
            cur.WriteLine("");
         }

         // A blank item separates the table from the task sections that follow.
         doc.BeginItem();
         doc.Cursor.WriteLine("");
      }

      void WriteEntities(lornerex.App.ReporterEngine.Document doc, List<Entity> entities)
      {
         // The flags mark that a section caption has been written. Drivers come first in
         // GatherEntities, so each caption appears exactly once, above the first entity of its
         // type.
         bool firstDrv = false, firstVeh = false;
         // Entities arrive in the order GatherEntities produced them, so vehicles come after every
         // driver.
         foreach (Entity e in entities) {
            string caption = null;
            if (!e.Vehicle && !firstDrv) {
               caption = L(id_by_drivers);
               firstDrv = true;
            }

            if (e.Vehicle && !firstVeh) {
               caption = L(id_by_vehicles);
               firstVeh = true;
            }

            // caption stays null for every entity except the first of each type.
            WriteEntity(doc, e, caption);
         }
      }

      /// <summary>
      /// Writes one document item for the entity: an optional section caption, the clickable name
      /// line, and then one indented, colored line per task.
      /// </summary>
      void WriteEntity(lornerex.App.ReporterEngine.Document doc, Entity e, string sectionCaption)
      {
         doc.BeginItem();
         Cursor cur = doc.Cursor;

         if (sectionCaption != null) WriteSectionCap(cur, sectionCaption);

         cur.Font = FontBold;
         cur.ForeColor = SKColors.Black;
         // The link is PRM_EVENT_LINK_PREFIX plus Row. OnItemClick strips the prefix and stores
         // Row, which hides the whole entity.
         cur.Write(e.Name).WithActive($"{PRM_EVENT_LINK_PREFIX}{e.Row}", null);
         // The identity is shown next to the name only when it adds information. For vehicles
         // without a registration number, the name already is the identity.
         if (!string.IsNullOrEmpty(e.Secondary) && e.Secondary != e.Name) {
            cur.Font = FontSmall;
            cur.ForeColor = SKColors.Gray;
            // The identity uses the same link as the name, so clicking it also removes the whole
            // entity.
            cur.Write($"{OP_2SP}{e.Secondary}").WithActive($"{PRM_EVENT_LINK_PREFIX}{e.Row}", null);
         }

         cur.Font = FontNormal;
         cur.ForeColor = SKColors.Black;
         cur.WriteLine("");

         // The tasks are already sorted, and the kind filter in Build keeps their order because
         // Where preserves sequence.
         foreach (TaskItem t in e.Tasks) {
            // The 3-unit indent together with the 97-unit text width fills the row.
            cur.MoveTo(null, null, 3f);
            cur.ForeColor = MarkColor(t.Urgency);
            // This link adds PRM_KEY_SEP and the task key, so a click here excludes only this task
            // of the entity.
            cur.Write($"{PRM_MARK}{t.Text}", width: 97, align: Align.Left).WithActive($"{PRM_EVENT_LINK_PREFIX}{e.Row}{PRM_KEY_SEP}{t.Key}", null);
            cur.WriteLine("");
         }

         // A blank line follows each entity's tasks.
         cur.ForeColor = SKColors.Black;
         cur.WriteLine("");
      }

      /// <summary>
      /// Flattens every entity and task pair, groups the pairs by kind in enum order, and writes
      /// one item per task line. A section caption appears only above the first line of each kind.
      /// </summary>
      void WriteByTaskKind(lornerex.App.ReporterEngine.Document doc, List<Entity> entities)
      {
         foreach (IGrouping<TaskKind, (Entity e, TaskItem t)> kind in entities.SelectMany(e => e.Tasks.Select(t => (e, t))).GroupBy(x => x.t.Kind).OrderBy(x => x.Key))
         {
            var first = true;
            // Within a kind, the order is violations first, then earliest due, then entity name as
            // the tie-break.
            foreach ((Entity e, TaskItem t) in kind.OrderBy(x => x.t.Urgency).ThenBy(x => x.t.DueDate).ThenBy(x => x.e.Name))
            {
               doc.BeginItem();
               Cursor cur = doc.Cursor;
               // The caption is written into the same item as the first task line of its kind.
               if (first) {
                  WriteSectionCap(cur, Label(kind.Key));
                  first = false;
               }

               cur.MoveTo(null, null, 3f);
               cur.Font = FontBold;
               cur.ForeColor = SKColors.Black;
               // The fixed widths of 27 for the name and 70 for the text are chosen together to
               // fill the row of about 100 units.
               cur.Write(e.Name, width: 27).WithActive($"{PRM_EVENT_LINK_PREFIX}{e.Row}", null);
               cur.Font = FontNormal;
               cur.ForeColor = MarkColor(t.Urgency);
               // The name link removes the whole entity, while the text link removes only this
               // task, which matches WriteEntity.
               cur.Write(t.Text, width: 70).WithActive($"{PRM_EVENT_LINK_PREFIX}{e.Row}{PRM_KEY_SEP}{t.Key}", null);
               cur.ForeColor = SKColors.Black;
               cur.WriteLine("");
            }

            // A blank item closes each kind section.
            doc.BeginItem();
            doc.Cursor.WriteLine("");
         }
      }

      /// <summary>
      /// Leaves the cursor set to FontCaption, so both callers set their own font right after
      /// calling it.
      /// </summary>
      void WriteSectionCap(Cursor cur, string caption)
      {
         cur.Font = FontCaption;
         cur.ForeColor = SKColors.Black;
         cur.WriteLine(caption);
         cur.WriteLineItem();
         cur.NewLine();
      }

      /// <summary>
      /// Key is the enum member name. kindsSel and the PRM_KINDS case both parse and compare
      /// against that same form.
      /// </summary>
      ReportOption KindOption(TaskKind k) => new ReportOption { Key = k.ToString(), Text = Label(k) };

      /// <summary>
      /// Dispatches on the click name. Parameter rows open pickers, task and entity links add
      /// exclusion keys, and anything else goes to the base. A cancelled picker returns Nothing,
      /// and a stored change returns Finished.
      /// </summary>
      public override async Task<repClickResult> OnItemClick(repClickContext ctx)
      {
         // Without a UI, every click, including the task links, returns Nothing and changes no
         // parameters.
         if (UI == null)
            return repClickResult.Nothing;

         switch (ctx.Name) {
            case PRM_DRIVERS: {
               // The current selection is passed in as the picker's preselection.
               List<Driver> drivers = await UI.PickDrivers((P(PRM_DRIVERS) ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries).ToList());
               // A null result means the picker was cancelled, and the parameters are left
               // unchanged.
               if (drivers == null) return repClickResult.Nothing;
               // A null Identity becomes an empty string in the stored list.
               SetParam(PRM_DRIVERS, drivers.Select(x => x.Identity ?? ""));
               return repClickResult.Finished;
            }

            case PRM_VEHICLES: {
               // Vehicles follow the same flow as drivers, with a null result treated as cancel.
               List<Vehicle> vehicles = await UI.PickVehicles((P(PRM_VEHICLES) ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries).ToList());
               if (vehicles == null) return repClickResult.Nothing;
               SetParam(PRM_VEHICLES, vehicles.Select(x => x.Identity ?? ""));
               return repClickResult.Finished;
            }

            case PRM_GROUP: {
               List<ReportOption> options = new List<ReportOption> { new ReportOption {
                                                                                          Key = MODE_ENTITY,
                                                                                          Text = L(id_mode_entity),
                                                                                          Description = L(LOC_GroupByEntityHint)
                                                                                       }, new ReportOption {
                                                                                                              Key = MODE_TASK,
                                                                                                              Text = L(LOC_GroupByTaskKind),
                                                                                                              Description = L(LOC_GroupByTaskKindHint)
                                                                                                           } };
               // The current mode is preselected, and a missing parameter shows as MODE_TASK, as
               // in IsByTask.
               string pick = await UI.PickOption(L(id_group), options, P(PRM_GROUP) ?? MODE_TASK);
               if (pick == null) return repClickResult.Nothing;
               SetParam(PRM_GROUP, pick);
               return repClickResult.Finished;
            }

            case PRM_KINDS: {
               HashSet<TaskKind> hidden = kindsSel();
               TaskKind[] allKinds = Enum.GetValues<TaskKind>();
               // All kinds are offered, and the currently visible ones are preselected.
               List<string> keys = await UI.PickOptions(L(id_kinds), allKinds.Select(KindOption).ToList(), allKinds.Where(k => !hidden.Contains(k)).Select(k => k.ToString()));
               if (keys == null) return repClickResult.Nothing;
               // The picker returns the kinds to show, but the parameter stores the hidden ones.
               // Kinds added to the enum later are therefore visible by default.
               SetParam(PRM_HIDDEN_KINDS, string.Join(PRM_SEP, allKinds.Where(k => !keys.Contains(k.ToString())).Select(k => k.ToString())));
               return repClickResult.Finished;
            }

            case PRM_EXCLUDED: {
               // When there is nothing to restore, the click does nothing and the report is not
               // rebuilt.
               if (excludedSet().Count == 0)
                  return repClickResult.Nothing;
               // Clearing the removed items keeps the current view for the same reason as item
               // removal: IsParamsPrepared is restored after SetParam.
               bool was = IsParamsPrepared;
               // Clears every stored key, which brings back all removed entities and tasks
               // together.
               SetParam(PRM_EXCLUDED, "");
               IsParamsPrepared = was;
               return repClickResult.Finished;
            }
         }

         // Any click name that starts with the link prefix comes from WriteEntity or
         // WriteByTaskKind.
         if (ctx.Name != null && ctx.Name.StartsWith(PRM_EVENT_LINK_PREFIX)) {
            // Drops the first five characters of the click name, the length PRM_EVENT_LINK_PREFIX
            // is assumed to have, so what remains is the row key, or row key plus PRM_KEY_SEP plus
            // task key. This matches the exclusion keys that GatherEntities checks, so a click
            // hides either a whole entity or a single task.
            var key = ctx.Name.Substring(5);
            // The set drops duplicates, so clicking an item that is already hidden adds nothing
            // new.
            HashSet<string> set = excludedSet();
            set.Add(key);
            // SetParam may reset IsParamsPrepared. The flag is saved and restored so that removing
            // an item re-renders the task list rather than falling back to the parameter page.
            var was = IsParamsPrepared;
            // The HashSet gives no fixed order, so the stored keys may come out in any order. Only
            // membership matters to GatherEntities.
            SetParam(PRM_EXCLUDED, string.Join(PRM_SEP, set));
            IsParamsPrepared = was;
            return repClickResult.Finished;
         }

         // Click names that match neither a parameter nor a link are passed to the base class.
         return await base.OnItemClick(ctx);
      }

      /// <summary>
      /// Key identifies the task within its entity for exclusion. DueDate is used only for sorting
      /// and display.
      /// </summary>
      sealed record TaskItem(string Key, TaskKind Kind, Urgency Urgency, DateTime DueDate, string Text);

      /// <summary>
      /// Row is the exclusion and link key of the entity. Vehicle chooses the section and the key
      /// prefix.
      /// </summary>
      sealed record Entity(string Row, string Name, string Secondary, bool Vehicle, List<TaskItem> Tasks);

      /// <summary>
      /// The numeric order sets the row order of the overview table and of the by-kind sections.
      /// The member names are stored in PRM_HIDDEN_KINDS, so renaming a member changes which stored
      /// names still parse.
      /// </summary>
      enum TaskKind
      {
         Violations = 0,
         Undocumented = 1,
         Departure = 2,
         CardDownload = 3,
         CardExpiry = 4,
         DriverDocs = 5,
         Config = 6,
         VehicleDownload = 7,
         Calibration = 8,
         VehicleDocs = 9,
      }

      /// <summary>
      /// Sort, the overview counts and MarkColor all assume these two members only.
      /// </summary>
      enum Urgency
      {
         /// <summary>
         /// The numeric values set the sort order: lower values are more urgent.
         /// </summary>
         Violation = 0,
         /// <summary>
         /// Attention covers warnings that come before a deadline, and also missing configuration
         /// or a missing calibration date.
         /// </summary>
         Attention = 1,
      }
   }
}
