/*
 * Lists the dashboard's vehicles in a sortable table and lets the user open, archive, unarchive or
 * delete the selected one. Initialize builds columns that each compute a raw value from a
 * DashBoardVehicle, then wires the table events. LoadVehicles refills the data source from the
 * shell dashboard, filtered by showArchived; it runs on show, from Animate when the session status
 * time changes, and after a successful archive or delete request. FormatCellValue turns raw values
 * into text, icons and colours at draw time using the session watch limits, and the
 * selectedVehicle field, set by row clicks, decides which action buttons are enabled.
 */
using lornerex.App.Data;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using SkiaSharp;

namespace lornerex.NorvaBex.App.CustomUICommands;

/// <summary>
/// The shell creates the action buttons through AddActionButtons, so the button fields stay null
/// until then, and every use checks them first.
/// </summary>
internal class VehicleStatus : global::ShellCore.MainShellPage
{
    /// <summary>
    /// Each caption is built once per process but read through GetText at the point of use, so
    /// ApplyLanguage only has to refresh what is already on screen.
    /// </summary>
    private static readonly bbLoc CaptionLoc = new(a.nj.쯏쯓(), a.nj.쯛쯜(), bbLocalizationPriority.MEDIUM, a.nj.쯏쮦());
    private static readonly bbLoc RegistrationNumberLoc = new(a.nj.쯏쯮(), a.nj.쮺쯵(), bbLocalizationPriority.MEDIUM, a.nj.쯏쮶());
    private static readonly bbLoc ErrorsLoc = new(a.nj.쯏쮇(), a.nj.쯏쯘(), bbLocalizationPriority.MEDIUM, a.nj.쯏쯄());
    private static readonly bbLoc LastDownloadLoc = new(a.nj.쯏쯳(), a.nj.쮮쮕(), bbLocalizationPriority.MEDIUM, a.nj.쯏쮿());
    private static readonly bbLoc DocumentsLoc = new(a.nj.쯏쮥(), a.nj.쯏쯠(), bbLocalizationPriority.MEDIUM, a.nj.쯏쮒());
    private static readonly bbLoc CalibrationLoc = new(a.nj.쯏쯙(), a.nj.쯏쮁(), bbLocalizationPriority.MEDIUM, a.nj.쯏쯔());
    private static readonly bbLoc StatusLoc = new(a.nj.쮗쯒(), a.nj.쮢쮿(), bbLocalizationPriority.MEDIUM, a.nj.쮗쯚());
    private static readonly bbLoc OpenLoc = new(a.nj.쮗쮉(), a.nj.쮮쯁(), bbLocalizationPriority.MEDIUM, a.nj.쮗쯪());
    private static readonly bbLoc ShowArchivedLoc = new(a.nj.쮗쮜(), a.nj.쮗쯛(), bbLocalizationPriority.MEDIUM, a.nj.쮗찀());
    private static readonly bbLoc HideArchivedLoc = new(a.nj.쮗쮹(), a.nj.쮗쮩(), bbLocalizationPriority.MEDIUM, a.nj.쮗쮢());
    private static readonly bbLoc ArchiveLoc = new(a.nj.쮗쯣(), a.nj.쮗쯦(), bbLocalizationPriority.MEDIUM, a.nj.쮗쯬());
    private static readonly bbLoc UnarchiveLoc = new(a.nj.쮗쮲(), a.nj.쮮쯐(), bbLocalizationPriority.MEDIUM, a.nj.쮗쮝());
    private static readonly bbLoc DeleteLoc = new(a.nj.쮗쯶(), a.nj.쮗쮯(), bbLocalizationPriority.MEDIUM, a.nj.쮗쮮());
    private static readonly bbLoc ArchiveQuestionLoc = new(a.nj.쮗쯸(), a.nj.쮗쮨(), bbLocalizationPriority.MEDIUM, a.nj.쮗쮫());
    private static readonly bbLoc UnarchiveQuestionLoc = new(a.nj.쮗쯼(), a.nj.쮗쯻(), bbLocalizationPriority.MEDIUM, a.nj.쮗쯑());
    private static readonly bbLoc ArchiveConfirmLoc = new(a.nj.쮗쯰(), a.nj.쮮쮶(), bbLocalizationPriority.MEDIUM, a.nj.쮗쮺());
    private static readonly bbLoc UnarchiveConfirmLoc = new(a.nj.쮗쯏(), a.nj.쮮쯄(), bbLocalizationPriority.MEDIUM, a.nj.쮗쮗());
    private static readonly bbLoc CancelLoc = new(a.nj.쮗쯞(), a.nj.쮉쯕(), bbLocalizationPriority.MEDIUM, a.nj.쮗쮄());
    private static readonly bbLoc DeleteQuestionLoc = new(a.nj.쮗쯫(), a.nj.쮗쮣(), bbLocalizationPriority.MEDIUM, a.nj.쮗쯎());
    private static readonly bbLoc DeleteQuestionAgainLoc = new(a.nj.쮗쮻(), a.nj.쮮쯔(), bbLocalizationPriority.MEDIUM, a.nj.쮗쯀());
    private static readonly bbLoc DeleteConfirmLoc = new(a.nj.쮗쮅(), a.nj.찀쯅(), bbLocalizationPriority.MEDIUM, a.nj.쮗쯟());
    private static readonly bbLoc ArchivedVehicleLoc = new(a.nj.쮗쯕(), a.nj.쯸쮜(), bbLocalizationPriority.MEDIUM, a.nj.쮗쯨());
    private static readonly bbLoc NoDocumentWarningLoc = new(a.nj.쮗쮍(), a.nj.쯸쮹(), bbLocalizationPriority.MEDIUM, a.nj.쮗쮰());

    /// <summary>
    /// Both are assigned in Initialize from the constructor; ApplyLanguage still checks table for
    /// null before touching them.
    /// </summary>
    private uiTable table;
    private bbDataSource dataSource;

    /// <summary>
    /// The vehicle from the last row click, or null; it is cleared after a delete, and it is the
    /// object the table row holds, so changing its fields changes what the table shows.
    /// </summary>
    private DashBoardVehicle? selectedVehicle;

    private uiButton? openButton;

    /// <summary>
    /// When false, LoadVehicles drops archived vehicles from the rows.
    /// </summary>
    private bool showArchived;
    private uiButton? showArchivedButton;
    private uiButton? archiveButton;
    private uiButton? deleteButton;

    /// <summary>
    /// The session status time seen at the last reload; starting at MinValue makes the first
    /// Animate reload unless the status time is MinValue too.
    /// </summary>
    private DateTime lastDataChange = DateTime.MinValue;

    public VehicleStatus(string? caption = null, uiStyle? style = null) : base(caption, style)
    {
        this.Initialize();
    }

    private void Initialize()
    {
        this.SetTitle(CaptionLoc);
        this.dataSource = new bbDataSource();
        bbDataHeader header = this.dataSource.Header;
        // The status value is the TrafficLight from GetStatus, boxed as object, and the list
        // filter is given the TrafficLight type.
        header.AddColumn(a.nj.쮝쯔()).WithCaption(StatusLoc).WithWidth(40).WithAlignment(bbDataColumnAlignment.CENTER).WithGetValue<DashBoardVehicle>(this.GetStatusValue).WithFilterType(bbDataFilterType.LIST, typeof(global::쯒.TrafficLight));
        // A fixed fallback text replaces a missing identification or registration number, so the
        // cell never gets null.
        header.AddColumn(a.nj.쯏쮂()).WithCaption(RegistrationNumberLoc).WithWidth(this.ParseValue(a.nj.쯏쮙())).WithGetValue((DashBoardVehicle v) => v.Identification?.VehicleRegistrationNumber ?? a.nj.쮤());
        header.AddColumn(a.nj.쮺쮄()).WithCaption(a.nj.쮺쮄()).WithWidth(this.ParseValue(a.nj.쯏쯱())).WithGetValue((DashBoardVehicle v) => v.Identification?.VehicleIdentificationNumber ?? a.nj.쮤());
        header.AddColumn(a.nj.쯏쮛()).WithCaption(ErrorsLoc).WithWidth(this.ParseValue(a.nj.쯏쮬())).WithAlignment(bbDataColumnAlignment.RIGHT).WithGetValue((DashBoardVehicle v) => GetErrorCount(v));
        // The value is the whole number of days since the last download, with the fraction
        // dropped, for example 3.7 days gives 3. A date that 쯨.IsSet rejects becomes int.MaxValue,
        // a marker FormatCellValue shows as its own text.
        header.AddColumn(a.nj.쯏쯊()).WithCaption(LastDownloadLoc).WithWidth(this.ParseValue(a.nj.쮮쯧())).WithAlignment(bbDataColumnAlignment.RIGHT).WithGetValue(delegate (DashBoardVehicle v)
        {
            DateTime dateTime = v.EvaluationOverview?.LastVehicleDownload ?? DateTime.MinValue;
            return (!global::쯒.쯨.IsSet(dateTime)) ? new int?(int.MaxValue) : ((int)(DateTime.UtcNow - dateTime).TotalDays);
        });
        // This counts documents that expire within DocumentWarnDays, and already expired ones too,
        // since their day difference is negative. With a limit of 30, a document valid for 10 more
        // days counts and one valid for 40 does not.
        header.AddColumn(a.nj.쮮쮖()).WithCaption(DocumentsLoc).WithWidth(this.ParseValue(a.nj.쯏쮷())).WithAlignment(bbDataColumnAlignment.RIGHT).WithGetValue((DashBoardVehicle v) => Enumerable.Count(GetDocuments(v.Documents), w => (w.ValidUntil - DateTime.UtcNow).TotalDays <= global::ShellCore.ShellSession.GetWatchLimits().DocumentWarnDays));
        // The value is the number of days until the next calibration, negative when it is overdue,
        // with the fraction dropped, so half a day overdue gives 0. An unset date becomes the
        // int.MinValue marker.
        header.AddColumn(a.nj.쯏쮌()).WithCaption(CalibrationLoc).WithWidth(this.ParseValue(a.nj.쮮쯧())).WithAlignment(bbDataColumnAlignment.RIGHT).WithGetValue(delegate (DashBoardVehicle v)
        {
            DateTime dateTime = v.EvaluationOverview?.NextCalibrationDate ?? DateTime.MinValue;
            return (!global::쯒.쯨.IsSet(dateTime)) ? new int?(int.MinValue) : ((int)(dateTime - DateTime.UtcNow).TotalDays);
        });
        this.table = this.Add<uiTable>(delegate (uiTable t)
        {
            ((uiObjectSetupBase<uiObjectSetup>)((uiObjectSetupBase<uiObjectSetup>)((uiObject)t).Setup).Layout_Dock_Fill()).Size_Fit();
        });
        // The default order puts the longest time since download first.
        this.dataSource.Header.Sort(a.nj.쯏쯊(), bbDataSortDirection.DESCENDING);
        this.table.SetDataSource(this.dataSource);
        // Cell values and tooltips are reformatted at draw time; a click selects a row and
        // activation opens it.
        this.table.GetCellValue += this.Table_GetCellValue;
        this.table.GetCellToolTip += this.Table_GetCellToolTip;
        this.table.OnRowClick += this.Table_OnRowClick;
        this.table.OnRowActivate += this.Table_OnRowActivate;
        this.LoadVehicles();
    }

    /// <summary>
    /// If GetShell returns null, the fields stay null and UpdateButtons skips them.
    /// </summary>
    public override void AddActionButtons(uiObject owner)
    {
        this.openButton = this.GetShell()?.AddActionButton(OpenLoc, this.OpenClicked);
        this.showArchivedButton = this.GetShell()?.AddActionButton(this.GetShowArchivedCaption(), this.ShowArchivedClicked);
        this.GetShell()?.AddActionSeparator();
        this.archiveButton = this.GetShell()?.AddActionButton(ArchiveLoc, this.ArchiveClicked);
        this.deleteButton = this.GetShell()?.AddActionButton(DeleteLoc, this.DeleteClicked, global::ShellCore.ShellImages.쯸);
        this.UpdateButtons();
    }

    /// <summary>
    /// The caption names what the next click will do, not the current state.
    /// </summary>
    private string GetShowArchivedCaption()
    {
        if (!this.showArchived)
        {
            return ShowArchivedLoc.GetText();
        }
        return HideArchivedLoc.GetText();
    }

    /// <summary>
    /// Call this after any change to selectedVehicle or its Archived flag. The archive button also
    /// serves as unarchive, and its caption follows the selected vehicle's flag.
    /// </summary>
    private void UpdateButtons()
    {
        if (this.openButton != null)
        {
            this.openButton.IsEnabled = this.selectedVehicle != null;
        }
        if (this.archiveButton != null)
        {
            this.archiveButton.IsEnabled = this.selectedVehicle != null;
            this.archiveButton.Setup.Caption(this.selectedVehicle?.Archived ?? false ? UnarchiveLoc.GetText() : ArchiveLoc.GetText());
        }
        if (this.deleteButton != null)
        {
            this.deleteButton.IsEnabled = this.selectedVehicle != null;
        }
    }

    /// <summary>
    /// Toggles the archived state of the selected vehicle after a confirm dialog naming it by
    /// registration number, or by Identity when there is none. A request failure shows an error
    /// dialog, and no local state changes.
    /// </summary>
    private async void ArchiveClicked(uiButton button)
    {
        if (this.selectedVehicle != null && this.GetApi() != null)
        {
            string name = this.selectedVehicle.Identification?.VehicleRegistrationNumber ?? this.selectedVehicle.Identity;
            // This is taken once before the dialog, so the question, the confirm text and the
            // request all agree.
            bool archive = !this.selectedVehicle.Archived;
            if (await uiDialog_Confirm.Show((archive ? ArchiveQuestionLoc : UnarchiveQuestionLoc).GetText(null, new List<bbLocParam> { bbLocParam.Text(name) }), archive ? ArchiveConfirmLoc.GetText() : UnarchiveConfirmLoc.GetText(), CancelLoc.GetText()))
            {
                try
                {
                    await this.GetApi().VehicleArchive(new API_VehicleArchive_Request
                    {
                        Token = this.GetAccessToken(),
                        VehicleIdentity = this.selectedVehicle.Identity,
                        Archived = archive
                    });
                    // Setting the flag on the shared row object lets the IsVisible filter and the
                    // button caption see the new state at once.
                    this.selectedVehicle.Archived = archive;
                    global::ShellCore.ShellSession.MarkChanged();
                    // The session is marked changed and the shell is asked to refresh, so other
                    // pages pick up the change as well.
                    this.GetShell()?.RefreshFastFor(10);
                    this.LoadVehicles();
                    this.UpdateButtons();
                }
                catch (Exception ex)
                {
                    await uiDialog_Error.Show(ex);
                }
            }
        }
    }

    /// <summary>
    /// Deleting needs two confirmations; the &amp;&amp; stops the second dialog from appearing when
    /// the first is cancelled.
    /// </summary>
    private async void DeleteClicked(uiButton button)
    {
        if (this.selectedVehicle != null && this.GetApi() != null)
        {
            string name = this.selectedVehicle.Identification?.VehicleRegistrationNumber ?? this.selectedVehicle.Identity;
            if (await uiDialog_Confirm.Show(DeleteQuestionLoc.GetText(null, new List<bbLocParam> { bbLocParam.Text(name) }), DeleteConfirmLoc.GetText(), CancelLoc.GetText()) && await uiDialog_Confirm.Show(DeleteQuestionAgainLoc.GetText(), DeleteConfirmLoc.GetText(), CancelLoc.GetText()))
            {
                try
                {
                    await this.GetApi().VehicleDelete(new API_VehicleDelete_Request
                    {
                        Token = this.GetAccessToken(),
                        VehicleIdentity = this.selectedVehicle.Identity
                    });
                    // The selection is cleared so the buttons disable and no later action targets
                    // the deleted vehicle.
                    this.selectedVehicle = null;
                    global::ShellCore.ShellSession.MarkChanged();
                    this.GetShell()?.RefreshFastFor(10);
                    this.LoadVehicles();
                    this.UpdateButtons();
                }
                catch (Exception ex)
                {
                    await uiDialog_Error.Show(ex);
                }
            }
        }
    }

    /// <summary>
    /// Polls the session status time on every animation pass and reloads only when it changes, so
    /// new dashboard data shows up without a reload on each frame.
    /// </summary>
    public override void Animate(uiAnimationContext ac)
    {
        base.Animate(ac);
        if (global::ShellCore.ShellSession.GetStatusTime() != this.lastDataChange)
        {
            this.lastDataChange = global::ShellCore.ShellSession.GetStatusTime();
            this.LoadVehicles();
        }
    }

    /// <summary>
    /// Refreshing the data source makes every cell pass through FormatCellValue again with the new
    /// language texts.
    /// </summary>
    protected override void ApplyLanguage()
    {
        this.SetTitle(CaptionLoc);
        // Returns early if this runs before Initialize has built the table.
        if (this.table == null)
        {
            return;
        }
        this.showArchivedButton?.Setup.Caption(this.GetShowArchivedCaption());
        this.UpdateButtons();
        this.dataSource.Refresh();
    }

    /// <summary>
    /// With no dashboard or vehicle list this does nothing, and the old rows stay in place.
    /// </summary>
    private void LoadVehicles()
    {
        List<DashBoardVehicle>? vehicles = this.GetDashboard()?.Vehicles;
        if (vehicles != null)
        {
            this.dataSource.Load((from w in vehicles
                                  where this.IsVisible(w)
                                  select w).ToList());
        }
    }

    /// <summary>
    /// Reloads so the rows match the dashboard when the page is shown.
    /// </summary>
    public override void PrepareToShow()
    {
        this.LoadVehicles();
    }

    /// <summary>
    /// Adds active and in-progress errors, each taken as 0 without an evaluation overview; 2 active
    /// and 1 in progress give 3.
    /// </summary>
    internal static int GetErrorCount(DashBoardVehicle vehicle)
    {
        return (vehicle.EvaluationOverview?.ErrorsActive ?? 0) + (vehicle.EvaluationOverview?.ErrorsInprogress ?? 0);
    }

    /// <summary>
    /// Lazily yields up to three name and date pairs in fixed order, skipping dates that are null
    /// or MinValue. A null argument yields nothing, and each enumeration reads the fields again.
    /// </summary>
    public static IEnumerable<(string Name, DateTime ValidUntil)> GetDocuments(VehicleDocuments? c)
    {
        if (c != null)
        {
            DateTime? stkValidUntil = c.StkValidUntil;
            DateTime? dateTime = ((stkValidUntil.HasValue && stkValidUntil.GetValueOrDefault() != DateTime.MinValue) ? new DateTime?(stkValidUntil.GetValueOrDefault()) : ((DateTime?)null));
            if (dateTime.HasValue)
            {
                yield return (Name: a.nj.쮺쮎(), ValidUntil: dateTime.Value);
            }
            dateTime = c.EmissionValidUntil;
            if (dateTime.HasValue)
            {
                DateTime valueOrDefault = dateTime.GetValueOrDefault();
                if (valueOrDefault != DateTime.MinValue)
                {
                    yield return (Name: a.nj.쮄쯷(), ValidUntil: valueOrDefault);
                }
            }
            dateTime = c.ServiceDate;
            if (dateTime.HasValue)
            {
                DateTime valueOrDefault = dateTime.GetValueOrDefault();
                if (valueOrDefault != DateTime.MinValue)
                {
                    yield return (Name: a.nj.쮺쯫(), ValidUntil: valueOrDefault);
                }
            }
        }
    }

    /// <summary>
    /// For these captions the key and the default text are both the field name.
    /// </summary>
    private static readonly bbLoc AdrDocumentLoc = new(nameof(AdrDocumentLoc), nameof(AdrDocumentLoc), bbLocalizationPriority.Default);
    private static readonly bbLoc ProfessionalCardDocumentLoc = new(nameof(ProfessionalCardDocumentLoc), nameof(ProfessionalCardDocumentLoc), bbLocalizationPriority.Default);
    private static readonly bbLoc DrivingLicenseDocumentLoc = new(nameof(DrivingLicenseDocumentLoc), nameof(DrivingLicenseDocumentLoc), bbLocalizationPriority.Default);
    private static readonly bbLoc IdCardDocumentLoc = new(nameof(IdCardDocumentLoc), nameof(IdCardDocumentLoc), bbLocalizationPriority.Default);
    private static readonly bbLoc PassportDocumentLoc = new(nameof(PassportDocumentLoc), nameof(PassportDocumentLoc), bbLocalizationPriority.Default);
    private static readonly bbLoc MedicalExamDocumentLoc = new(nameof(MedicalExamDocumentLoc), nameof(MedicalExamDocumentLoc), bbLocalizationPriority.Default);
    private static readonly bbLoc PsychoTestDocumentLoc = new(nameof(PsychoTestDocumentLoc), nameof(PsychoTestDocumentLoc), bbLocalizationPriority.Default);
    private static readonly bbLoc NightWorkExamDocumentLoc = new(nameof(NightWorkExamDocumentLoc), nameof(NightWorkExamDocumentLoc), bbLocalizationPriority.Default);

    /// <summary>The driver's documents that have a validity date (the driver page warns of them as of the vehicles').</summary>
    public static IEnumerable<(string Name, DateTime ValidUntil)> GetDocuments(DriverDocuments? c)
    {
        if (c == null)
            yield break;
        // The pairs are checked in a fixed order, and MinValue counts as unset just like null.
        foreach (var (loc, date) in new[] { (AdrDocumentLoc, c.AdrValidUntil), (ProfessionalCardDocumentLoc, c.ProfessionalCardValidUntil), (DrivingLicenseDocumentLoc, c.DrivingLicenseValidUntil), (IdCardDocumentLoc, c.IdCardValidUntil), (PassportDocumentLoc, c.PassportValidUntil), (MedicalExamDocumentLoc, c.MedicalExamValidUntil), (PsychoTestDocumentLoc, c.PsychoTestValidUntil), (NightWorkExamDocumentLoc, c.NightWorkExamValidUntil) })
        {
            if (date.HasValue && date.Value != DateTime.MinValue)
                yield return (Name: loc.GetText(), ValidUntil: date.Value);
        }
    }

    /// <summary>
    /// Each of these public sorts sets one column and direction and then refreshes, so the table
    /// re-sorts at once.
    /// </summary>
    public void SortByRegistrationNumber()
    {
        this.dataSource.Header.Sort(a.nj.쯏쮂(), bbDataSortDirection.ASCENDING);
        this.dataSource.Refresh();
    }

    public void SortByLastDownload()
    {
        this.dataSource.Header.Sort(a.nj.쯏쯊(), bbDataSortDirection.DESCENDING);
        this.dataSource.Refresh();
    }

    /// <summary>
    /// Ascending puts overdue calibrations first, and unset ones before them because of the
    /// int.MinValue marker.
    /// </summary>
    public void SortByCalibration()
    {
        this.dataSource.Header.Sort(a.nj.쯏쮌(), bbDataSortDirection.ASCENDING);
        this.dataSource.Refresh();
    }

    public void SortByDocuments()
    {
        // Descending puts vehicles with the most document warnings first.
        this.dataSource.Header.Sort(a.nj.쮮쮖(), bbDataSortDirection.DESCENDING);
        this.dataSource.Refresh();
    }

    public void SortByErrors()
    {
        this.dataSource.Header.Sort(a.nj.쯏쮛(), bbDataSortDirection.DESCENDING);
        this.dataSource.Refresh();
    }

    /// <summary>
    /// Uses the same test as the Documents column: true when any document is past or within
    /// DocumentWarnDays; with no documents it is false.
    /// </summary>
    public static bool HasDocumentWarning(DashBoardVehicle vehicle)
    {
        return Enumerable.Any(GetDocuments(vehicle.Documents), w => (w.ValidUntil - DateTime.UtcNow).TotalDays <= global::ShellCore.ShellSession.GetWatchLimits().DocumentWarnDays);
    }

    /// <summary>
    /// Checks run in order and the first match wins. Errors, a missing download, a download older
    /// than VehicleDownloadErrorDays, a missing calibration date, a calibration closer than
    /// CalibrationErrorDays or any expired document give 쮉. After that, warn limits give 쯚, and
    /// otherwise the result is 쯒. With a download error limit of 14 and a warn limit of 7, no
    /// errors, a download 9 days ago and distant dates, the result is 쯚.
    /// </summary>
    private global::쯒.TrafficLight GetStatus(DashBoardVehicle vehicle)
    {
        if (GetErrorCount(vehicle) > 0)
        {
            return global::쯒.TrafficLight.쮉;
        }
        DateTime utcNow = DateTime.UtcNow;
        DateTime dateTime = vehicle.EvaluationOverview?.LastVehicleDownload ?? DateTime.MinValue;
        if (dateTime == DateTime.MinValue)
        {
            return global::쯒.TrafficLight.쮉;
        }
        // This compares fractional days, unlike the truncated whole days shown in the column.
        double totalDays = (utcNow - dateTime).TotalDays;
        if (totalDays > global::ShellCore.ShellSession.GetWatchLimits().VehicleDownloadErrorDays)
        {
            return global::쯒.TrafficLight.쮉;
        }
        dateTime = vehicle.EvaluationOverview?.NextCalibrationDate ?? DateTime.MinValue;
        if (dateTime == DateTime.MinValue)
        {
            return global::쯒.TrafficLight.쮉;
        }
        double totalDays2 = (dateTime - utcNow).TotalDays;
        if (totalDays2 < global::ShellCore.ShellSession.GetWatchLimits().CalibrationErrorDays)
        {
            return global::쯒.TrafficLight.쮉;
        }
        // The documents are materialized once so both document checks read the same list, measured
        // against the same utcNow.
        List<(string Name, DateTime ValidUntil)> documents = GetDocuments(vehicle.Documents).ToList();
        if (documents.Any(w => w.ValidUntil <= utcNow))
        {
            return global::쯒.TrafficLight.쮉;
        }
        if (totalDays >= global::ShellCore.ShellSession.GetWatchLimits().VehicleDownloadWarnDays)
        {
            return global::쯒.TrafficLight.쯚;
        }
        if (totalDays2 <= global::ShellCore.ShellSession.GetWatchLimits().CalibrationWarnDays)
        {
            return global::쯒.TrafficLight.쯚;
        }
        if (documents.Any(w => (w.ValidUntil - utcNow).TotalDays <= global::ShellCore.ShellSession.GetWatchLimits().DocumentWarnDays))
        {
            return global::쯒.TrafficLight.쯚;
        }
        return global::쯒.TrafficLight.쯒;
    }

    private void SetCellToolTip(GetCellToolTipEventArgs c)
    {
        // Only status cells get a tooltip; the status is fetched through the column's own getter
        // from the row data.
        if (c.Row != null && c.Column?.Name == a.nj.쮝쯔() && c.Column.GetValue(c.Row.Data) is global::쯒.TrafficLight status)
        {
            c.ToolTip = global::쯒.쯨.GetName(status);
        }
    }

    /// <summary>
    /// Runs for every drawn cell. Each block matches a column name and a raw value type and
    /// replaces the value with display text and a colour. The last block overrides the colour of
    /// any cell in an archived row.
    /// </summary>
    private void FormatCellValue(GetCellValueEventArgs c)
    {
        // For archived vehicles the registration number is passed as a parameter into the
        // archived-vehicle text.
        if (c.Column?.Name == a.nj.쯏쮂() && c.Value is string registrationNumber && c.Row?.Data is DashBoardVehicle { Archived: not false })
        {
            c.Value = ArchivedVehicleLoc.GetText(null, new List<bbLocParam> { bbLocParam.Text(registrationNumber) });
        }
        if (c.Value is global::쯒.TrafficLight status && c.Column?.Name == a.nj.쮝쯔())
        {
            // A cell with a row shows the icon bitmap; without a row the status name is used
            // instead.
            c.Value = ((c.Row != null) ? global::쯒.쯨.GetIcon(status).Bitmap : global::쯒.쯨.GetName(status));
        }
        if (c.Value is int errorCount && c.Column?.Name == a.nj.쯏쮛())
        {
            c.Value = $"{errorCount}";
            if (errorCount > 0)
            {
                // This colour is reused below for every error-level cell.
                c.ForeColor = SKColor.Parse(a.nj.쮉쮻());
            }
        }
        if (c.Value is int warningCount && c.Column?.Name == a.nj.쮮쮖())
        {
            if (warningCount > 0)
            {
                c.Value = $"{warningCount}";
                c.ForeColor = SKColor.Parse(a.nj.쮉쮻());
            }
            else
            {
                // A count of zero becomes a localized text instead of the number.
                c.Value = NoDocumentWarningLoc.GetText();
                c.ForeColor = global::쯒.쯨.쯣;
            }
        }
        if (c.Value is int downloadDays && c.Column?.Name == a.nj.쯏쯊())
        {
            // int.MaxValue is the marker the column getter uses for an unset download date.
            if (downloadDays == int.MaxValue)
            {
                c.Value = a.nj.쮮쯖();
                c.ForeColor = SKColor.Parse(a.nj.쮉쮻());
            }
            else
            {
                c.Value = global::쯒.쯨.FormatDays(downloadDays);
                // The error limit is checked first, so a value at or above both limits gets the
                // error colour; with limits of 14 and 7, 10 days gets the second colour and 14
                // gets the error one.
                if (downloadDays >= global::ShellCore.ShellSession.GetWatchLimits().VehicleDownloadErrorDays)
                {
                    c.ForeColor = SKColor.Parse(a.nj.쮉쮻());
                }
                else if (downloadDays >= global::ShellCore.ShellSession.GetWatchLimits().VehicleDownloadWarnDays)
                {
                    c.ForeColor = SKColor.Parse(a.nj.쮜쯜());
                }
            }
        }
        if (c.Value is int calibrationDays && c.Column?.Name == a.nj.쯏쮌())
        {
            // Markers and signs pick the text and colour. int.MinValue means unset, and a negative
            // value is shown as overdue days, so -5 gives FormatDays(5). Zero, more than 365, and
            // the range in between compared with the limits each have their own case.
            if (calibrationDays == int.MinValue)
            {
                c.Value = a.nj.쮮쯖();
                c.ForeColor = SKColor.Parse(a.nj.쮉쮻());
            }
            else if (calibrationDays < 0)
            {
                int overdueDays = Math.Abs(calibrationDays);
                c.Value = global::쯒.쯨.FormatDays(overdueDays);
                c.ForeColor = SKColor.Parse(a.nj.쮉쮻());
            }
            else if (calibrationDays == 0)
            {
                c.Value = global::쯒.쯨.FormatRemainingDays(0);
                c.ForeColor = SKColor.Parse(a.nj.쮉쮻());
            }
            else if (calibrationDays > 365)
            {
                c.Value = global::쯒.쯨.FormatRemainingDays(calibrationDays);
                c.ForeColor = SKColor.Parse(a.nj.쮉쯀());
            }
            else
            {
                c.Value = global::쯒.쯨.FormatRemainingDays(calibrationDays);
                if (calibrationDays <= global::ShellCore.ShellSession.GetWatchLimits().CalibrationErrorDays)
                {
                    c.ForeColor = SKColor.Parse(a.nj.쮉쮻());
                }
                else if (calibrationDays <= global::ShellCore.ShellSession.GetWatchLimits().CalibrationWarnDays)
                {
                    c.ForeColor = SKColor.Parse(a.nj.쮜쯜());
                }
            }
        }
        // This comes last, so archived rows share one colour whatever the blocks above set.
        if (c.Row?.Data is DashBoardVehicle { Archived: not false })
        {
            c.ForeColor = global::쯒.쯨.쯣;
        }
    }

    /// <summary>
    /// Boxes the status so the column can hold it as object.
    /// </summary>
    private object GetStatusValue(DashBoardVehicle vehicle)
    {
        return this.GetStatus(vehicle);
    }

    private void Table_GetCellValue(object? sender, GetCellValueEventArgs c)
    {
        this.FormatCellValue(c);
    }

    private void Table_GetCellToolTip(object? sender, GetCellToolTipEventArgs c)
    {
        this.SetCellToolTip(c);
    }

    private void Table_OnRowClick(object? sender, RowClickEventArgs c)
    {
        // A row without a vehicle gives null, which disables the buttons.
        this.selectedVehicle = c.Data as DashBoardVehicle;
        this.UpdateButtons();
    }

    private void Table_OnRowActivate(object? sender, RowClickEventArgs c)
    {
        // Activation opens the vehicle directly and leaves the selection as it is.
        if (c.Data is DashBoardVehicle vehicle)
        {
            this.GetShell()?.ShowVehicle(vehicle);
        }
    }

    private void OpenClicked(uiButton button)
    {
        if (this.selectedVehicle != null)
        {
            this.GetShell()?.ShowVehicle(this.selectedVehicle);
        }
    }

    private void ShowArchivedClicked(uiButton button)
    {
        // Flips the filter, renames the button to the next action and reloads the rows.
        this.showArchived = !this.showArchived;
        this.showArchivedButton?.Setup.Caption(this.GetShowArchivedCaption());
        this.LoadVehicles();
    }

    /// <summary>
    /// Archived vehicles are hidden unless showArchived is set.
    /// </summary>
    private bool IsVisible(DashBoardVehicle vehicle)
    {
        return this.showArchived || !vehicle.Archived;
    }
}
