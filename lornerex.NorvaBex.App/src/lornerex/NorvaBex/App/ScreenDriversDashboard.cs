/*
 * Shows a table of dashboard drivers and lets the user open, archive, unarchive or delete the
 * selected driver. Each row has a state icon, error and unknown counts, days since the last card
 * download, document warnings and card expiry. init builds the data-source columns, whose getters
 * compute raw values (often ints with int.MaxValue or int.MinValue sentinels). MTable_GetCellValue
 * later turns those raw values into display text and colors using the cfgErrors thresholds.
 * RefreshData reloads rows from GetDashBoard, hiding rows whose Archived flag is set unless
 * mShowArchived is true, and runs on construction, DataChanged, OnRefresh, after archive or
 * delete, and from Animate when ScreenDataDownload.LastRefreshAfterDownload changes. Two notions
 * of archived are in play: the Archived flag set through the API, and IsArchived, which is derived
 * from EmploymentEndDate.
 */
using lornerex.App;
using lornerex.App.Data;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace lornerex.NorvaBex.App
{
    /// <summary>
    /// The constructor runs init, but the toolbar buttons are created later in NavigationButtons,
    /// so the button fields can be null and every use of them checks for that.
    /// </summary>
    class ScreenDriversDashboard : uiPage
	{
        private uiTable mTable;
        private bbDataSource mDataSource;
        /// <summary>
        /// Set by MTable_OnRowClick and cleared after a delete; Show_Details, Archivate_Driver and
        /// Delete_Driver do nothing while it is null.
        /// </summary>
        private DashBoardDriver mSelectedDriver;
        private uiButton mShowDetails;
        /// <summary>
        /// When false, FilterArchived drops rows whose Archived flag is set; Show_Hide_Details
        /// flips it.
        /// </summary>
        private bool mShowArchived = false;
        private uiButton mSaveSelection;
        private uiButton mArchiveButton;
        private uiButton mDeleteButton;
        /// <summary>
        /// Last seen ScreenDataDownload.LastRefreshAfterDownload; starting at DateTime.MinValue
        /// makes the first Animate reload as soon as that value differs from MinValue.
        /// </summary>
        private DateTime mLastRefresh = DateTime.MinValue;

        /// <summary>
        /// Each bbLoc pairs an EnLocalizationText and a CsLocalizationText entry with a priority;
        /// being static, they are shared by every page instance.
        /// </summary>
        private static readonly bbLoc loc_PAGE_TITLE = new bbLoc(
            EnLocalizationText.Driver_Dashboard,
            CsLocalizationText.Řidiči_přehled,
            bbLocalizationPriority.Main);

        private static readonly bbLoc loc_COLUMN_DRV_NAME = new bbLoc(
            EnLocalizationText.Column_Driver_Name,
            CsLocalizationText.Sloupec_Jmeno_ridice,
            bbLocalizationPriority.Main);

        private static readonly bbLoc loc_COLUMN_DRV_ID = new bbLoc(
            EnLocalizationText.Column_Driver_Preview_Identity,
            CsLocalizationText.Sloupec_Osobni_cislo,
            bbLocalizationPriority.Main);

        private static readonly bbLoc loc_COLUMN_ERRORS = new bbLoc(
            EnLocalizationText.Column_Evaluation_Errors,
            CsLocalizationText.Sloupec_Chyby,
            bbLocalizationPriority.Main);

        private static readonly bbLoc loc_COLUMN_UNKNOWNS = new bbLoc(
            EnLocalizationText.Column_Evaluation_Unknowns,
            CsLocalizationText.Sloupec_Neznamy,
            bbLocalizationPriority.Main);

        private static readonly bbLoc loc_COLUMN_LAST_CARD_CHECK = new bbLoc(
            EnLocalizationText.Column_Last_Card_Check,
            CsLocalizationText.Sloupec_Posledni_kontrola_karet,
            bbLocalizationPriority.Main);

        private static readonly bbLoc loc_COLUMN_DOCUMENTS = new bbLoc(
            EnLocalizationText.Column_Documents,
            CsLocalizationText.Sloupec_Dokumenty,
            bbLocalizationPriority.Main);

        private static readonly bbLoc loc_COLUMN_CARD = new bbLoc(
            EnLocalizationText.Column_Card,
            CsLocalizationText.Sloupec_Karta,
            bbLocalizationPriority.Main);

        private static readonly bbLoc loc_COLUMN_STATE = new bbLoc(
            EnLocalizationText.Column_State,
            CsLocalizationText.Sloupec_Stav,
            bbLocalizationPriority.Main);

        /// <summary>
        /// Button captions and dialog texts; the ARCHIVE_CONFIRMATION, DELETE_UN_ARCHIVED and
        /// DELETE_CONFIRMATION texts take the driver's full name as a bbLocParam when shown.
        /// </summary>
        private static readonly bbLoc localization_UI_MESSAGE_SELECT = new bbLoc(
            EnLocalizationText.Button_Select,
            CsLocalizationText.Tlacitko_Vybrat,
            bbLocalizationPriority.Main);

        private static readonly bbLoc localization_UI_MESSAGE_SHOW = new bbLoc(
            EnLocalizationText.Button_ShowDrivers_Show,
            CsLocalizationText.Tlacitko_Zobrazit,
            bbLocalizationPriority.Main);

        private static readonly bbLoc localization_UI_MESSAGE_HIDE = new bbLoc(
            EnLocalizationText.Button_ShowDrivers_Hide,
            CsLocalizationText.Tlacitko_Schovat,
            bbLocalizationPriority.Main);

        private static readonly bbLoc localization_UI_MESSAGE_ARCHIVE = new bbLoc(
            EnLocalizationText.Button_Archive,
            CsLocalizationText.Tlacitko_Archivace,
            bbLocalizationPriority.Main);

        private static readonly bbLoc localization_UI_MESSAGE_NO_ARCHIVE = new bbLoc(
            EnLocalizationText.Button_ShowDrivers_NoArchive,
            CsLocalizationText.Button_ShowDrivers_NoArchive,
            bbLocalizationPriority.Main);

        private static readonly bbLoc localization_UI_MESSAGE_DELETE = new bbLoc(
            EnLocalizationText.Button_Delete,
            CsLocalizationText.Tlacitko_Odstranit,
            bbLocalizationPriority.Main);

        private static readonly bbLoc localization_UI_MESSAGE_ARCHIVE_CONFIRMATION = new bbLoc(
            EnLocalizationText.Button_Archive_Confirmation,
            CsLocalizationText.Button_Archive_Confirmation,
            bbLocalizationPriority.Main);

        private static readonly bbLoc localization_UI_MESSAGE_DELETE_UN_ARCHIVED = new bbLoc(
            EnLocalizationText.Button_Delete_UN_Archived,
            CsLocalizationText.Button_Delete_UN_Archived,
            bbLocalizationPriority.Main);

        private static readonly bbLoc localization_UI_MESSAGE_ARCHIVED = new bbLoc(
            EnLocalizationText.Button_Archived,
            CsLocalizationText.Button_Archived,
            bbLocalizationPriority.Main);

        private static readonly bbLoc localization_UI_MESSAGE_DELETE_UN_ARCHIVED2 = new bbLoc(
            EnLocalizationText.Button_Delete_UN_Archived2,
            CsLocalizationText.Button_Delete_UN_Archived2,
            bbLocalizationPriority.Main);

        private static readonly bbLoc localization_UI_MESSAGE_CONFIRM = new bbLoc(
            EnLocalizationText.Button_Confirm,
            CsLocalizationText.Tlacitko_Potvrdit,
            bbLocalizationPriority.Main);

        private static readonly bbLoc localization_UI_MESSAGE_DELETE_CONFIRMATION = new bbLoc(
            EnLocalizationText.Button_Delete_Confirmation,
            CsLocalizationText.Button_Delete_Confirmation,
            bbLocalizationPriority.Main);

        private static readonly bbLoc localization_UI_MESSAGE_DELETE_SUCCESS = new bbLoc(
            EnLocalizationText.Button_Delete_Success,
            CsLocalizationText.Button_Delete_Success,
            bbLocalizationPriority.Main);

        private static readonly bbLoc localization_UI_MESSAGE_DELETE_TITLE = new bbLoc(
            EnLocalizationText.Button_Delete_Title,
            CsLocalizationText.Button_Delete_Title,
            bbLocalizationPriority.Main);

        /// <summary>
        /// Wraps the name of a driver whose Archived flag is set, with the original name passed as
        /// its parameter.
        /// </summary>
        private static readonly bbLoc Localize_Driver_Archived = new bbLoc(
            EnLocalizationText.Driver_Archived_Info,
            CsLocalizationText.Driver_Archived_Info,
            bbLocalizationPriority.Main);

        /// <summary>
        /// Shown in the Documents column when no document falls inside the warning window.
        /// </summary>
        private static readonly bbLoc Localize_Missing = new bbLoc(
            EnLocalizationText.Default_Missing,
            CsLocalizationText.Default_Chybi,
            bbLocalizationPriority.Main);

        /// <summary>
        /// Yields, in a fixed order, a (property name, expiry) pair for each of the eight document
        /// dates that is set, treating both null and DateTime.MinValue as absent. Null documents
        /// yield an empty sequence rather than throwing. Example: with only
        /// DrivingLicenseValidUntil and PassportValidUntil set, it gives two pairs named by nameof,
        /// the licence first. As an iterator, it re-reads the properties on each enumeration.
        /// </summary>
        public static IEnumerable<(string Name, DateTime End)> PersonalDocuments(DriverDocuments documents)
        {
            if (documents is null)
                yield break;

            if (documents.AdrValidUntil is DateTime adr && adr != DateTime.MinValue)
                yield return (nameof(DriverDocuments.AdrValidUntil), adr);

            if (documents.ProfessionalCardValidUntil is DateTime professionalCard && professionalCard != DateTime.MinValue)
                yield return (nameof(DriverDocuments.ProfessionalCardValidUntil), professionalCard);

            if (documents.DrivingLicenseValidUntil is DateTime drivingLicense && drivingLicense != DateTime.MinValue)
                yield return (nameof(DriverDocuments.DrivingLicenseValidUntil), drivingLicense);

            if (documents.IdCardValidUntil is DateTime idCard && idCard != DateTime.MinValue)
                yield return (nameof(DriverDocuments.IdCardValidUntil), idCard);

            if (documents.PassportValidUntil is DateTime passport && passport != DateTime.MinValue)
                yield return (nameof(DriverDocuments.PassportValidUntil), passport);

            if (documents.MedicalExamValidUntil is DateTime medicalExam && medicalExam != DateTime.MinValue)
                yield return (nameof(DriverDocuments.MedicalExamValidUntil), medicalExam);

            if (documents.PsychoTestValidUntil is DateTime psychoTest && psychoTest != DateTime.MinValue)
                yield return (nameof(DriverDocuments.PsychoTestValidUntil), psychoTest);

            if (documents.NightWorkExamValidUntil is DateTime nightWorkExam && nightWorkExam != DateTime.MinValue)
                yield return (nameof(DriverDocuments.NightWorkExamValidUntil), nightWorkExam);
        }

        /// <summary>
        /// True when a driver that IsArchived rejects has any document within
        /// cfgErrors.DocumentWarnDays of now. Already expired documents count too, since their
        /// remaining days are negative. Example: with a 30-day window, an expiry 12 days ahead
        /// gives 12 &lt;= 30 and returns true. Same test as the Documents column getter.
        /// </summary>
        public static bool HasDocumentWarnings(DashBoardDriver driver)
        {
            if (IsArchived(driver))
                return false;

            return PersonalDocuments(driver.PersonalDocuments).Any(w => (w.End - DateTime.UtcNow).TotalDays <= cfgErrors.DocumentWarnDays);
        }

        /// <summary>
        /// Caption and style go to uiPage; init then builds the columns and table and performs the
        /// first data load.
        /// </summary>
        public ScreenDriversDashboard(string caption = null, uiStyle sty = null)
            : base(caption, sty)
        {
            init();
        }

        /// <summary>
        /// Order matters: columns are defined before the table is bound, and handlers are attached
        /// before RefreshData loads rows. The initial LastCardDownload descending sort puts
        /// never-downloaded drivers (int.MaxValue) first, then the longest-unchecked ones.
        /// </summary>
        private void init()
        {
            Caption(loc_PAGE_TITLE);

            mDataSource = new bbDataSource();
            bbDataHeader header = mDataSource.Header;

            // sloupec se stavem řidiče
            header.AddColumn(bbDataColumnName.rName, null)
                .WithCaption(loc_COLUMN_STATE)
                .WithWidth(40)
                .WithAlignment(bbDataColumnAlignment.Left)
                .WithGetValue<DashBoardDriver>((c) =>
                {
                    // The raw value is the uiKartaTool from Get_State; MTable_GetCellValue swaps
                    // it for an image, MTable_GetCellToolTip maps it to a tooltip, and the
                    // picklist filter is typed by uiKartaTool.
                    return Get_State(c);
                })
                .WithFilterType(bbDataFilterType.Picklist, typeof(uiKartaTool));

            // Name and Id are read straight from the driver; MTable_GetCellValue later recolors or
            // relabels the Name value.
            header.AddColumn<DashBoardDriver>((c) => { return c.FullName; }, bbDataColumnName.Name)
                .WithCaption(loc_COLUMN_DRV_NAME)
                .WithWidth(ParseValue(bbDataColumnWidth._25e));

            header.AddColumn<DashBoardDriver>((c) => { return c.Identity; }, bbDataColumnName.Id)
                .WithCaption(loc_COLUMN_DRV_ID)
                .WithWidth(ParseValue(bbDataColumnWidth._15e));

            header.AddColumn(bbDataColumnName.ErrorsActive, null)
                .WithCaption(loc_COLUMN_ERRORS)
                .WithWidth(ParseValue(bbDataColumnWidth._5e))
                .WithAlignment(bbDataColumnAlignment.Right)
                .WithGetValue<DashBoardDriver>
                (
                    (driver) =>
                    {
                        // The raw value is active plus in-progress errors; MTable_GetCellValue
                        // formats it together with the solved count.
                        return GetErrors(driver);
                    }
                );

            header.AddColumn(bbDataColumnName.UnknownActive, null)
                .WithCaption(loc_COLUMN_UNKNOWNS)
                .WithWidth(ParseValue(bbDataColumnWidth._5e))
                .WithAlignment(bbDataColumnAlignment.Right)
                .WithGetValue<DashBoardDriver>
                (
                  (driver) =>
                  {
                      // The same raw sum for unknown records, formatted with UnknownSolved.
                      return GetUnknowns(driver);
                  }
                );

            header.AddColumn(bbDataColumnName.LastCardDownload, null)
                .WithCaption(loc_COLUMN_LAST_CARD_CHECK)
                .WithWidth(ParseValue(bbDataColumnWidth._3e))
                .WithAlignment(bbDataColumnAlignment.Right)
                .WithGetValue<DashBoardDriver>
                (
                    (driver) =>
                    {
                        // A missing overview counts as MinValue. Any date ZWelmerio.Texts.IsValid
                        // rejects returns int.MaxValue as the never sentinel, which the formatter
                        // shows as CsLocalizationText.DownloadName_Nikdy and which sorts above
                        // every real age in a descending sort.
                        DateTime lastCheck = driver.EvaluationOverview?.LastCardDownload ?? DateTime.MinValue;
                        if (!ZWelmerio.Texts.IsValid(lastCheck))
                            return int.MaxValue;
                        TimeSpan ts = DateTime.UtcNow - lastCheck;
                        // Whole days since the download, truncated by the cast: a download 10.7
                        // days ago gives 10.
                        return (int)ts.TotalDays;
                    }
                );

            header.AddColumn(bbDataColumnName.Documents, null)
                .WithCaption(loc_COLUMN_DOCUMENTS)
                .WithWidth(ParseValue(bbDataColumnWidth._2e))
                .WithAlignment(bbDataColumnAlignment.Right)
                .WithGetValue<DashBoardDriver>
                (
                    (c) =>
                    {
                        // Archived here means IsArchived (end date), not the Archived flag.
                        // Otherwise it counts documents whose remaining days are at most
                        // cfgErrors.DocumentWarnDays, expired ones included: with a 30-day window,
                        // expiries 5 days ahead and 3 days past count 2, and one 40 days ahead is
                        // not counted.
                        if (IsArchived(c))
                            return 0; // Archivovaný řidič nehlásí chyby
                        return PersonalDocuments(c.PersonalDocuments).Count(w => (w.End - DateTime.UtcNow).TotalDays <= cfgErrors.DocumentWarnDays);
                    }
                );

            header.AddColumn(bbDataColumnName.CardExpiry, null)
                .WithCaption(loc_COLUMN_CARD)
                .WithWidth(ParseValue(bbDataColumnWidth._3e))
                .WithAlignment(bbDataColumnAlignment.Center)
                .WithGetValue<DashBoardDriver>
                (
                    (driver) =>   
                    {
                        // Signed whole days until expiry, or int.MinValue as the never-valid
                        // sentinel. The cast truncates toward zero: 2.5 days ahead gives 2, 1.5
                        // days past gives -1, and 0.5 days past gives 0, which lands in the
                        // expires-today branch of the formatter. Ascending sort puts the sentinel
                        // first.
                        DateTime cardExpiry = driver.EvaluationOverview?.CardExpiry ?? DateTime.MinValue;
                        if (!ZWelmerio.Texts.IsValid(cardExpiry))
                            return int.MinValue;
                        return (int)(cardExpiry - DateTime.UtcNow).TotalDays;
                    }
                );

            // The table fills its parent; the data source is attached after the sort is set.
            mTable = Add<uiTable>((c) =>
            {
                c
                 .Setup.Layout_Dock_Fill()
                 .Size_Fit()
                 ;
            });

            mDataSource.Header.Sort(bbDataColumnName.LastCardDownload, bbDataSortDirection.Descending);
            mTable.SetDataSource(mDataSource);
            // GetCellValue runs after the column getter supplies the raw value, so the getters and
            // the formatter must agree on the int sentinels.
            mTable.GetCellValue += MTable_GetCellValue;
            mTable.GetCellToolTip += MTable_GetCellToolTip;
            // A single click only selects; activation opens the driver.
            mTable.OnRowClick += MTable_OnRowClick;
            mTable.OnRowActivate += MTable_OnRowActivate;

            RefreshData();
        }
        
        /// <summary>
        /// RequestForm may return null, leaving a button field null. UpdateSelectButtons runs last
        /// so the new buttons match the current selection.
        /// </summary>
        public override void NavigationButtons(uiObject cp)
        {
            mShowDetails = RequestForm()?.Add(localization_UI_MESSAGE_SELECT, Show_Details);
            // The toggle's caption comes from Show_Hide_Text and is reset after each toggle and in
            // OnRefresh.
            mSaveSelection = RequestForm()?.Add(Show_Hide_Text, Show_Hide_Details);
            RequestForm()?.Separator();
            mArchiveButton = RequestForm()?.Add(localization_UI_MESSAGE_ARCHIVE, Archivate_Driver, null);
            mDeleteButton = RequestForm()?.Add(localization_UI_MESSAGE_DELETE, Delete_Driver, ZWelmerio.ResProject.Delete_24x24);

            UpdateSelectButtons();
        }

        /// <summary>
        /// Returns the hide text while archived rows are shown, and the show text otherwise.
        /// </summary>
        private string Show_Hide_Text
        {
            get
            {
                return mShowArchived
                    ? localization_UI_MESSAGE_HIDE.GetText()
                    : localization_UI_MESSAGE_SHOW.GetText();
            }
        }

        /// <summary>
        /// Toggles the selected driver's Archived flag through Core.DriverArchive after a
        /// confirmation whose texts depend on the direction. Archiving uses the
        /// ARCHIVE_CONFIRMATION and ARCHIVED texts; unarchiving uses the DELETE_UN_ARCHIVED pair.
        /// It does nothing when there is no selection or no Core. Any exception from the request is
        /// caught and shown in an error dialog, and the local flag then stays unchanged.
        /// </summary>
        private async void Archivate_Driver(uiButton sender)
        {
            if (!(mSelectedDriver is null))
            if (!(Core is null))
            {
                // Read once before awaiting, so the dialog text and the request use the same
                // direction.
                bool archive = !mSelectedDriver.Archived;

                List<bbLocParam> prm1 = new List<bbLocParam>() { bbLocParam.Text(mSelectedDriver.FullName) };
                if (await uiDialog_Confirm.Show(archive ? localization_UI_MESSAGE_ARCHIVE_CONFIRMATION.GetText(null, prm1) : localization_UI_MESSAGE_DELETE_UN_ARCHIVED.GetText(null, prm1),
                                                archive ? localization_UI_MESSAGE_ARCHIVED.GetText() : localization_UI_MESSAGE_DELETE_UN_ARCHIVED2.GetText(),
                                                localization_UI_MESSAGE_CONFIRM.GetText()))
                {
                    try
                    {
                        API_DriverArchive_Request req = new API_DriverArchive_Request()
                        {
                            Token         = GetToken(),
                            DriverIdentity = mSelectedDriver.Identity,
                            Archived       = archive
                        };

                        API_DriverArchive_Response resp = await Core.DriverArchive(req);

                        // Set locally after the request returns, so the row label, filter and
                        // button caption reflect the change right away.
                        mSelectedDriver.Archived = archive;

                        // Signals through ScreenDataDownload, asks the form to refresh, then
                        // reloads this table and the buttons; with mShowArchived false, a newly
                        // archived row drops out here.
                        ScreenDataDownload.DoRefreshAfterDownload();
                        RequestForm()?.Do(FormRequest.Refresh);
                        RefreshData();
                        UpdateSelectButtons();
                    }
                    catch (Exception ex)
                    {
                        await uiDialog_Error.Show(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the selected driver through Core.DriverDelete only after two confirmation
        /// dialogs are both accepted, the first naming the driver. A failed request is shown in an
        /// error dialog and leaves the selection intact.
        /// </summary>
        private async void Delete_Driver(uiButton sender)
        {
            if (!(mSelectedDriver is null))
            if (!(Core is null))
            {
                if (await uiDialog_Confirm.Show(localization_UI_MESSAGE_DELETE_CONFIRMATION.GetText(null,[bbLocParam.Text(mSelectedDriver.FullName)]),
                    localization_UI_MESSAGE_DELETE_TITLE.GetText(),
                    localization_UI_MESSAGE_CONFIRM.GetText()))
                {
                    if (await uiDialog_Confirm.Show(localization_UI_MESSAGE_DELETE_SUCCESS.GetText(), localization_UI_MESSAGE_DELETE_TITLE.GetText(), localization_UI_MESSAGE_CONFIRM.GetText()))
                    {
                        try
                        {
                            API_DriverDelete_Request req = new API_DriverDelete_Request()
                            {
                                Token       = GetToken(),
                                DriverIdentity = mSelectedDriver.Identity
                            };

                            API_DriverDelete_Response resp = await Core.DriverDelete(req);

                            // Clearing the selection before UpdateSelectButtons disables the
                            // Select, Archive and Delete buttons for the removed row.
                            mSelectedDriver = null;

                            ScreenDataDownload.DoRefreshAfterDownload();
                            RequestForm()?.Do(FormRequest.Refresh);
                            RefreshData();
                            UpdateSelectButtons();
                        }
                        catch (Exception ex)
                        {
                            await uiDialog_Error.Show(ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// On each animation pass, reloads only when ScreenDataDownload.LastRefreshAfterDownload
        /// has changed since the last reload, so an unchanged pass costs one comparison.
        /// </summary>
        public override void Animate(uiAnimationContext ac)
        {
            base.Animate(ac);

            if (ScreenDataDownload.LastRefreshAfterDownload != mLastRefresh)
            {
                mLastRefresh = ScreenDataDownload.LastRefreshAfterDownload;
                RefreshData();
            }
        }

        /// <summary>
        /// A null dashboard or driver list leaves the current rows in place. Otherwise it loads a
        /// new list filtered by FilterArchived, so a change to mShowArchived needs this reload to
        /// take effect.
        /// </summary>
        private void RefreshData()
        {
            List<DashBoardDriver> drivers = GetDashBoard()?.Drivers;
            if (drivers is null)
            {
                return;
            }

            mDataSource.Load(drivers.Where(FilterArchived).ToList());
        }

        /// <summary>
        /// Opens the selected driver in the form; with no selection it does nothing.
        /// </summary>
        private void Show_Details(uiButton sender)
        {
            if (mSelectedDriver is not null)
            {
                RequestForm()?.Open(mSelectedDriver);
            }
        }

        /// <summary>
        /// Flips the filter, updates the toggle caption and reloads; mSelectedDriver is not
        /// changed.
        /// </summary>
        private void Show_Hide_Details(uiButton sender)
        {
            mShowArchived = !mShowArchived;
            mSaveSelection?.Setup.Caption(Show_Hide_Text);
            RefreshData();
        }

        /// <summary>
        /// Public sort shortcuts: each sets a sort on the header and calls Refresh to reapply it to
        /// the loaded rows. The directions put the worst values first: most errors, longest since
        /// download (never first), most documents in the warning window, and soonest card expiry
        /// (never-valid sentinel first). Sort_Name is alphabetical.
        /// </summary>
        public void Sort_Errors()
        {
            mDataSource.Header.Sort(bbDataColumnName.ErrorsActive, bbDataSortDirection.Descending);
            mDataSource.Refresh();
        }

        public void Sort_Name()
        {
            mDataSource.Header.Sort(bbDataColumnName.Name, bbDataSortDirection.Ascending);
            mDataSource.Refresh();
        }

        public void Sort_LastCardCheck()
        {
            mDataSource.Header.Sort(bbDataColumnName.LastCardDownload, bbDataSortDirection.Descending);
            mDataSource.Refresh();
        }

        public void Sort_DocumentsErrorCount()
        {
            mDataSource.Header.Sort(bbDataColumnName.Documents, bbDataSortDirection.Descending);
            mDataSource.Refresh();
        }

        public void Sort_CardExpiryErrorCount()
        {
            mDataSource.Header.Sort(bbDataColumnName.CardExpiry, bbDataSortDirection.Ascending);
            mDataSource.Refresh();
        }
        #region Row & cell handling
        /// <summary>
        /// Derived from EmploymentEndDate, not the Archived flag. True only when an end date is
        /// set, is not MinValue, and is not later than now in UTC. Example: an end date yesterday
        /// counts as archived; one tomorrow does not yet.
        /// </summary>
        public static bool IsArchived(DashBoardDriver driver)
        {
            return driver.EmploymentEndDate is not null
                   && driver.EmploymentEndDate.Value != DateTime.MinValue
                   && driver.EmploymentEndDate <= DateTime.UtcNow;
        }

        /// <summary>
        /// Always false for drivers IsArchived rejects. For archived drivers, true when the last
        /// card download is earlier than the employment end date, including when there was none
        /// (MinValue); a download on or after the end date gives false.
        /// </summary>
        public static bool IsArchivedButHasDownload(DashBoardDriver driver)
        {
            if (!IsArchived(driver)) return false;

            DateTime lastCardDload = driver.EvaluationOverview?.LastCardDownload ?? DateTime.MinValue;
            // EmploymentEndDate is non-null here because IsArchived already checked it.
            return lastCardDload < driver.EmploymentEndDate;
        }

        /// <summary>
        /// Active plus in-progress errors, with both taken as 0 when EvaluationOverview is null;
        /// solved errors are not included.
        /// </summary>
        internal static int GetErrors(DashBoardDriver driver)
        {
            return (driver.EvaluationOverview?.ErrorsActive ?? 0) + (driver.EvaluationOverview?.ErrorsInprogress ?? 0);
        }

        /// <summary>
        /// The same sum for unknown records; Get_State and the Unknowns column both use it.
        /// </summary>
        internal static int GetUnknowns(DashBoardDriver driver)
        {
            return (driver.EvaluationOverview?.UnknownActive ?? 0) + (driver.EvaluationOverview?.UnknownInprogress ?? 0);
        }

        /// <summary>
        /// Shows the first argument, then CsLocalizationText.Operator_Plus, then the sum of both
        /// arguments, or CsLocalizationText.Default_Chybi when the sum is 0. Example: 3 and 2 show
        /// 3, the operator text, then 5. The color is the error color when the first argument is
        /// positive, InfoValidationLimit when only the sum is, and otherwise left as it was.
        /// </summary>
        private static void ShowValidatedErrors(GetCellValueEventArgs cArgs, int errorsActive, int errorsInProgress)
        {
            int total = errorsActive + errorsInProgress;

            cArgs.Value = errorsActive + errorsInProgress != 0
                             ? $"{errorsActive}{CsLocalizationText.Operator_Plus}{total}" 
                             : CsLocalizationText.Default_Chybi;

            if (errorsActive > 0)
            {
                cArgs.ForeColor = SkiaSharp.SKColor.Parse(DEFAULT_ERROR_VALUE_COLOR);
            }
            else
            if (total > 0)
            {
                cArgs.ForeColor = ZWelmerio.Colors.InfoValidationLimit; 
            }
        }
        
        /// <summary>
        /// Checks in a fixed order and returns at the first hit, so warnings never mask an error.
        /// ERROR comes from: not configured; any errors or unknowns; an archived driver without a
        /// final download; an expired document; no download; a download older than
        /// CardDownloadErrorDays; no card expiry; or fewer days left than CardExpiryErrorDays.
        /// Archived drivers otherwise get INFO and skip the rest. WARN covers download age from
        /// CardDownloadWarnDays, expiry within CardExpiryWarnDays, or a document within
        /// DocumentWarnDays; else INFO.
        /// </summary>
        private uiKartaTool Get_State(DashBoardDriver driver)
        {
            // driver is not configured
            if (!driver.IsConfigured)
                return uiKartaTool.ERROR;

            // driver has ErrorsActive || UnknownActive
            if (GetErrors(driver) > 0 || GetUnknowns(driver) > 0)
            {
                return uiKartaTool.ERROR;
            }

            // driver is Archived
            if (IsArchived(driver))
            {
                // archived driver has no Download after EmploymentEndDate
                if (IsArchivedButHasDownload(driver))
                {
                    // driver has something wrong
                    return uiKartaTool.ERROR;
                }

                // driver is Archived
                return uiKartaTool.INFO;
            }

            // A single time snapshot keeps all the comparisons below consistent with each other.
            DateTime now = DateTime.UtcNow;

            // Check documents expiry.
            List<(string name, DateTime end)> docs = PersonalDocuments(driver.PersonalDocuments).ToList();
            // A document expiring exactly now already counts as expired.
            if (docs.Any(d => d.end <= now))
            {
                return uiKartaTool.ERROR;
            }

            DateTime lastCheck = driver.EvaluationOverview?.LastCardDownload ?? DateTime.MinValue;
            if (lastCheck == DateTime.MinValue)
            {
                // driver has never downloaded a card
                return uiKartaTool.ERROR;
            }
            // Kept fractional, whereas the LastCardDownload column truncates to whole days and
            // uses >=, so the state and the column color can disagree at a threshold. Example with
            // a limit of 7: exactly 7.0 days is not an error here, but the column shows 7 in the
            // error color.
            double sDownloadDays = (now - lastCheck).TotalDays;
            if (sDownloadDays > cfgErrors.CardDownloadErrorDays)
            {
                // has not been checking his card
                return uiKartaTool.ERROR;
            }

            DateTime cardExpiry = driver.EvaluationOverview?.CardExpiry ?? DateTime.MinValue;
            if (cardExpiry == DateTime.MinValue)
            {
                // has no valid driver card
                return uiKartaTool.ERROR;
            }
            // Negative for an expired card. Strictly below cfgErrors.CardExpiryErrorDays is an
            // error here, while the column's error color also covers equality.
            double dExpiryDays = (cardExpiry - now).TotalDays;
            if (dExpiryDays < cfgErrors.CardExpiryErrorDays)
            {
                // card has expired
                return uiKartaTool.ERROR;
            }

            // warning thresholds
            if (sDownloadDays >= cfgErrors.CardDownloadWarnDays)
            {
                return uiKartaTool.WARN;
            }
            if (dExpiryDays <= cfgErrors.CardExpiryWarnDays)
            {
                return uiKartaTool.WARN;
            }
            // No document here is expired any more, so this catches only upcoming expiries within
            // the window.
            if (docs.Any(d => (d.end - now).TotalDays <= cfgErrors.DocumentWarnDays))
            {
                return uiKartaTool.WARN;
            }

            // driver has no errors
            return uiKartaTool.INFO;
        }

        /// <summary>
        /// Only the state column gets a tooltip. The cell's raw value is recomputed through the
        /// column getter (Get_State) and mapped with ZWelmerio.ResTools.Resource_include_Karta;
        /// row-less calls get none.
        /// </summary>
        private void MTable_GetCellToolTip(object sender, GetCellToolTipEventArgs cArgs)
        {
            if (cArgs.Row is not null)
            if (cArgs.Column?.Name == bbDataColumnName.rName)
            {
                object res_obj = cArgs.Column.GetValue(cArgs.Row.Data);
                if (res_obj is uiKartaTool)
                {
                    uiKartaTool res = (uiKartaTool)res_obj;
                    cArgs.ToolTip = ZWelmerio.ResTools.Resource_include_Karta(res);
                }
            }
        }

        /// <summary>
        /// Rewrites cArgs.Value and cArgs.ForeColor per column. Each block matches on both the
        /// column name and the value type, so only the blocks meant for that column act. The Name
        /// column gets two passes: the error color for an unconfigured driver, then the
        /// Archived-flag label.
        /// </summary>
        private void MTable_GetCellValue(object sender, lornerex.App.UI.GetCellValueEventArgs cArgs)
        {
            if (cArgs.Column?.Name == bbDataColumnName.Name)
            {
                DashBoardDriver driver = cArgs.Row?.Data as DashBoardDriver;
                if (driver is not null && !driver.IsConfigured)
                {
                    cArgs.ForeColor = SkiaSharp.SKColor.Parse(DEFAULT_ERROR_VALUE_COLOR);
                }
            }

            if (cArgs.Column?.Name == bbDataColumnName.Name)
            {
                string driverName = cArgs.Value as string;
                if (driverName is not null)
                {
                    DashBoardDriver driver = cArgs.Row?.Data as DashBoardDriver;
                    if (driver is not null)
                    {
                        if (driver.Archived)
                        {
                            cArgs.Value = Localize_Driver_Archived.GetText(null, [ bbLocParam.Text(driverName) ]);
                        }
                    }
                }
            }

            if (cArgs.Value is uiKartaTool res_state)
            if (cArgs.Column?.Name == bbDataColumnName.rName)
            {
               // With a row, the state becomes a toolbar bitmap; without one, the
               // Resource_include_Karta result is used instead.
               cArgs.Value = cArgs.Row is not null 
                             ? ZWelmerio.ResTools.Resource_toolbar(res_state).Bitmap 
                             : ZWelmerio.ResTools.Resource_include_Karta(res_state);
            }

            // number of error for a driver
            if (cArgs.Value is int errors)
            if (cArgs.Column?.Name == bbDataColumnName.ErrorsActive)
            {
                DashBoardDriver driver = cArgs.Row?.Data as DashBoardDriver;
                if (driver is not null)
                {
                    // The errors column passes its raw GetErrors sum as the first count and
                    // ErrorsSolved as the second.
                    ShowValidatedErrors(cArgs, errors, driver.EvaluationOverview?.ErrorsSolved ?? 0);
                }
            }

            // number of unknown record for a driver
            if (cArgs.Value is int unknown)
            if (cArgs.Column?.Name == bbDataColumnName.UnknownActive)
            {
                DashBoardDriver driver = cArgs.Row?.Data as DashBoardDriver;
                if (driver is not null)
                {
                    // The same pairing for unknowns, with UnknownSolved as the second count.
                    ShowValidatedErrors(cArgs, unknown, driver.EvaluationOverview?.UnknownSolved ?? 0);
                }
            }

            // number of days from last card data downloads
            if (cArgs.Value is int lastCardCheck)
            if (cArgs.Column?.Name == bbDataColumnName.LastCardDownload)
            {
                // Coloring depends on IsArchived (end date); the never sentinel below is still
                // colored as an error for every driver.
                bool archived = cArgs.Row?.Data is DashBoardDriver driver && IsArchived(driver);

                // int.MaxValue is the getter's never sentinel.
                if (lastCardCheck == int.MaxValue)
                {
                    cArgs.Value = CsLocalizationText.DownloadName_Nikdy;

                    cArgs.ForeColor = SkiaSharp.SKColor.Parse(DEFAULT_ERROR_VALUE_COLOR);
                }
                else
                {
                    cArgs.Value = ZWelmerio.Texts.Days(lastCardCheck);

                    // an archived driver is shown as error only when its final download is missing
                    if (!archived)
                    {
                        // Compares truncated whole days with >=. Example with error 30 and warn
                        // 14: 14 to 29 days warns, and 30 or more shows the error color.
                        if ( lastCardCheck >= cfgErrors.CardDownloadErrorDays )
                        {
                            cArgs.ForeColor = SkiaSharp.SKColor.Parse(DEFAULT_ERROR_VALUE_COLOR);
                        }
                        else
                        if ( lastCardCheck >= cfgErrors.CardDownloadWarnDays )
                        {
                            cArgs.ForeColor = SkiaSharp.SKColor.Parse(DEFAULT_WARN_VALUE_COLOR);
                        }
                    }
                    else
                    if (cArgs.Row?.Data is DashBoardDriver archivedDriver && IsArchivedButHasDownload(archivedDriver))
                    {
                        // An archived driver gets the error color only when
                        // IsArchivedButHasDownload holds, that is, when no download reached the
                        // end date.
                        cArgs.ForeColor = SkiaSharp.SKColor.Parse(DEFAULT_ERROR_VALUE_COLOR);
                    }
                }
            }

            if (cArgs.Value is int documentExpiryErrorCount)
            if (cArgs.Column?.Name == bbDataColumnName.Documents)
            {
                // Shows the count of documents in the warning window, or Localize_Missing when
                // there are none, colored with the error color or InfoValidationLimit
                // respectively.
                cArgs.Value = documentExpiryErrorCount > 0 
                              ? $"{documentExpiryErrorCount}" 
                              : Localize_Missing.GetText();

                if (documentExpiryErrorCount > 0)
                {
                    cArgs.ForeColor = SkiaSharp.SKColor.Parse(DEFAULT_ERROR_VALUE_COLOR);
                }
                else
                {
                    cArgs.ForeColor = ZWelmerio.Colors.InfoValidationLimit;
                }
            }

            if (cArgs.Value is int cardExpiryErrorCount)
            if (cArgs.Column?.Name == bbDataColumnName.CardExpiry)
            {
                DashBoardDriver driver = cArgs.Row?.Data as DashBoardDriver;

                // Drivers archived by end date keep the text but skip every color below.
                bool archived = driver is not null && IsArchived(driver);

                if (cardExpiryErrorCount == int.MinValue)
                {
                    // int.MinValue is a sentinel for "card has never been valid"
                    cArgs.Value = CsLocalizationText.DownloadName_Nikdy;

                    if (!archived)
                    {
                        cArgs.ForeColor = SkiaSharp.SKColor.Parse(DEFAULT_ERROR_VALUE_COLOR);
                    }
                }
                else
                if (cardExpiryErrorCount < 0) {
                    // card has already expired
                    int expiredDays = Math.Abs(cardExpiryErrorCount);
                    // Shows the absolute days since expiry; for example, -4 is shown through
                    // ZWelmerio.Texts.Days(4) in the error color.
                    cArgs.Value = ZWelmerio.Texts.Days(expiredDays);

                    if (!archived)
                    {
                        cArgs.ForeColor = SkiaSharp.SKColor.Parse(DEFAULT_ERROR_VALUE_COLOR);
                    }
                }
                else
                if (cardExpiryErrorCount == 0) {
                    // card expires today
                    cArgs.Value = ZWelmerio.Texts.RemoveZeros(0);

                    if (!archived)
                    {
                        cArgs.ForeColor = SkiaSharp.SKColor.Parse(DEFAULT_ERROR_VALUE_COLOR);
                    }
                }
                else
                if (cardExpiryErrorCount > 365)
                {
                    // card is valid in long future
                    cArgs.Value = ZWelmerio.Texts.RemoveZeros(cardExpiryErrorCount);
                    
                    // More than 365 days left gets the good color.
                    if (!archived)
                    {
                        cArgs.ForeColor = SkiaSharp.SKColor.Parse(DEFAULT_GOOD_VALUE_COLOR);
                    }
                }
                else 
                {
                    // card is valid in near future
                    cArgs.Value = ZWelmerio.Texts.RemoveZeros(cardExpiryErrorCount);

                    if (!archived)
                    {
                        // For 1 to 365 days: at or under CardExpiryErrorDays gets the error color,
                        // then at or under CardExpiryWarnDays gets the warning color, else the
                        // color is unchanged. Example with error 7 and warn 30: 5 days errors, 20
                        // warns, 100 stays plain.
                        if (cardExpiryErrorCount <= cfgErrors.CardExpiryErrorDays)
                        {
                            cArgs.ForeColor = SkiaSharp.SKColor.Parse(DEFAULT_ERROR_VALUE_COLOR);
                        }
                        else
                        if (cardExpiryErrorCount <= cfgErrors.CardExpiryWarnDays)
                        {
                            cArgs.ForeColor = SkiaSharp.SKColor.Parse(DEFAULT_WARN_VALUE_COLOR);
                        }
                    }
                }
            }

            // Runs last, so for rows whose Archived flag is set, InfoValidationLimit overrides
            // every color set above, on every column.
            DashBoardDriver row_driver = cArgs.Row?.Data as DashBoardDriver;
            if (row_driver is not null)
            {
                if (row_driver.Archived)
                {
                    cArgs.ForeColor = ZWelmerio.Colors.InfoValidationLimit;
                }
            }
        }
        
        /// <summary>
        /// Any click replaces the selection; a click whose data is not a DashBoardDriver clears it
        /// and disables the buttons.
        /// </summary>
        private void MTable_OnRowClick(object sender, RowClickEventArgs cArgs)
        {
            mSelectedDriver = cArgs.Data as DashBoardDriver;
            UpdateSelectButtons();
        }

        /// <summary>
        /// Activation opens the row's driver directly without changing mSelectedDriver.
        /// </summary>
        private void MTable_OnRowActivate(object sender, RowClickEventArgs args)
        {
            DashBoardDriver driver = args.Data as DashBoardDriver;
            if (driver is not null)
            {
                RequestForm()?.Open(driver);
            }
        }
        #endregion Row & cell handling



        /// <summary>
        /// Filters by the Archived flag only; drivers archived only by EmploymentEndDate stay
        /// visible.
        /// </summary>
        private bool FilterArchived(DashBoardDriver driver)
        {
            return mShowArchived || !driver.Archived;
        }

        /// <summary>
        /// Enables Select, Archive and Delete only when a driver is selected, and captions the
        /// archive button with the NO_ARCHIVE text when the selected driver's Archived flag is set.
        /// The null checks cover calls made before NavigationButtons, or when RequestForm returned
        /// null; the toggle button is not touched here.
        /// </summary>
        private void UpdateSelectButtons()
        {
            if (mShowDetails is not null)
            {
                mShowDetails.IsEnabled = mSelectedDriver is not null;
            }

            if (mArchiveButton is not null)
            {
                mArchiveButton.IsEnabled = mSelectedDriver is not null;
                mArchiveButton.Setup.Caption(mSelectedDriver?.Archived ?? false ? localization_UI_MESSAGE_NO_ARCHIVE.GetText() : localization_UI_MESSAGE_ARCHIVE.GetText());
            }

            if (mDeleteButton is not null)
            {
                mDeleteButton.IsEnabled = mSelectedDriver is not null;
            }
        }

        /// <summary>
        /// Reloads rows when the page is told its data changed.
        /// </summary>
        public override void DataChanged()
        {
            RefreshData();
        }

        /// <summary>
        /// Re-applies the page caption, then reloads rows and restores the toggle caption and
        /// button states; it returns early when no data source exists yet.
        /// </summary>
        protected override void OnRefresh()
        {
            Caption(loc_PAGE_TITLE);

            if (mDataSource is null)
            {
                return;
            }

            RefreshData();
            mSaveSelection?.Setup.Caption(Show_Hide_Text);
            UpdateSelectButtons();
        }
    }
}
