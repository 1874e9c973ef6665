/*
 * Lists the files downloaded for one driver in a table, grouped by card number and download year.
 * SetDriverIdentity stores the driver, updates the title, invalidates the main page and loads the
 * files through DriverFilesLoadInfo into the data source. A row click records the selection and
 * enables the Detail button. Either activating a row or pressing the button passes the driver
 * identity and file to the main page's Open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using lornerex.App.Data;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.App.Framework;

namespace lornerex.NorvaBex.App.Pages
{
    /// <summary>
    ///     下载的司机文件列表
    /// </summary>
    internal class DriverDownloadFileListPage : PageBase
    {
        private static readonly bbLoc LocDriverDownloadFiles = new bbLoc("router_TitleDriverDownloadFiles", "Files", bbLocalizationPriority.NoOverload, "router_TitleDriverDownloadFiles");
        private static readonly bbLoc LocDriverDownloadFilesOf = new bbLoc("router_TitleDriverDownloadFilesOf", "%1 - Files", bbLocalizationPriority.NoOverload, "router_TitleDriverDownloadFilesOf");
        private static readonly bbLoc LocFullCardNumber = new bbLoc("driverFile_grdFullCardNumber", "Card ID", bbLocalizationPriority.NoOverload, "driverFile_grdFullCardNumber");
        private static readonly bbLoc LocDownloadYear = new bbLoc("driverFile_grdDownloadYear", "Download year", bbLocalizationPriority.NoOverload, "driverFile_grdDownloadYear");
        private static readonly bbLoc LocDownloadTime = new bbLoc("driverFile_grdDownloadTime", "Download time", bbLocalizationPriority.NoOverload, "driverFile_grdDownloadTime");
        private static readonly bbLoc LocFileName = new bbLoc("driverFile_grdFileName", "File", bbLocalizationPriority.NoOverload, "driverFile_grdFileName");
        private static readonly bbLoc LocFileDetail = new bbLoc("btnDetail", "Detail", bbLocalizationPriority.NoOverload, "btnDetail");
        /// <summary>
        /// Bound to _fileListSource in InitForm; its rows are DriverDownloadFileInfo objects.
        /// </summary>
        private uiTable _fileListGrid;
        private bbDataSource _fileListSource;
        /// <summary>
        /// Set by a row click; RefreshButtons enables the Detail button only while this is
        /// non-null.
        /// </summary>
        private DriverDownloadFileInfo? _selectedFile;
        private uiButton? _btnDetail;
        private string? _driverIdentity;

        private string _driverName = string.Empty;

        public DriverDownloadFileListPage(string? id = null, uiStyle? style = null) : base(id, style)
        {
            InitForm();
        }

        private void InitForm()
        {
            Title((string)LocDriverDownloadFiles);
            _fileListSource = new bbDataSource();
            var fileListSchema = _fileListSource.Header;
            // Grouping by card number comes first, so the year grouping below nests inside each
            // card.
            fileListSchema.AddColumn(nameof(DriverDownloadFileInfo.FullCardNumber)).WithCaption(LocFullCardNumber).WithWidth((int)ParseValue("driverFile_FullCardNumberWidth")).WithGetValue<DriverDownloadFileInfo>(p => p.FullCardNumber).WithGroup();
            // The year is computed from the local download time rather than read from a stored
            // field. It is grouped with the newest year first.
            fileListSchema.AddColumn("DownloadYear").WithCaption(LocDownloadYear).WithWidth((int)ParseValue("driverFile_DownloadTimeWidth")).WithGetValue<DriverDownloadFileInfo>(p => p.DownloadTime.ToLocalTime().Year).WithGroup().WithSort(bbDataSortDirection.Descending);
            fileListSchema.AddColumn<DriverDownloadFileInfo>(p => p.DownloadTime, nameof(DriverDownloadFileInfo.DownloadTime)).WithCaption(LocDownloadTime).WithWidth((int)ParseValue("driverFile_DownloadDateWidth"));
            fileListSchema.AddColumn(nameof(DriverDownloadFileInfo.FileName)).WithCaption(LocFileName).WithFillWidth().WithGetValue<DriverDownloadFileInfo>(p => p.FileName);
            // Within the groups, rows default to the most recent download at the top.
            fileListSchema.Sort(nameof(DriverDownloadFileInfo.DownloadTime), bbDataSortDirection.Descending);
            _fileListGrid = Add<uiTable>(p => p.Setup.Layout_Dock_Fill().Size_Fit());
            _fileListGrid.SetDataSource(_fileListSource);
            // Date cells are formatted by OnGetCellValue rather than in the column definition.
            _fileListGrid.GetCellValue += OnGetCellValue;
            _fileListGrid.OnRowClick += OnClick;
            _fileListGrid.OnRowActivate += OnActivate;
        }

        private void OnClick(object sender, RowClickEventArgs e)
        {
            _selectedFile = e.Data as DriverDownloadFileInfo;
            RefreshButtons();
        }

        private void OnActivate(object sender, RowClickEventArgs e)
        {
            // Activation opens the file directly, without needing a prior click to set
            // _selectedFile.
            if (e.Data is DriverDownloadFileInfo fileInfo && _driverIdentity != null)
                GetMainPage()?.Open(_driverIdentity, fileInfo);
        }

        /// <summary>
        /// The button may be created after a row was already selected, so RefreshButtons syncs its
        /// enabled state immediately.
        /// </summary>
        public override void BuildToolPanel(uiObject panel)
        {
            _btnDetail = GetMainPage()?.AddViewButton(LocFileDetail, OnViewDetail);
            RefreshButtons();
        }

        private void RefreshButtons()
        {
            if (_btnDetail != null)
                _btnDetail.IsEnabled = _selectedFile != null;
        }

        private void OnGetCellValue(object sender, GetCellValueEventArgs e)
        {
            var obj = e.Value;
            if (obj is DateTime dateTime)
            {
                // DateTime.MinValue is treated as "no time" and shown as "-". Other values are
                // converted to local time, and cells that are not DateTime pass through unchanged.
                e.Value = dateTime == DateTime.MinValue ? "-" : dateTime.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        public void SetDriverIdentity(string driverIdentity, string driverName)
        {
            _driverIdentity = driverIdentity;
            _driverName = driverName;
            // Calls the parameterless helper below, which builds the title from the driver name
            // before passing it to the base Title overload.
            Title();
            GetMainPage()?.Invalidate(GetRefreshDataInvalidates());
            LoadFileList();
        }


        private void Title()
        {
            // An empty name gives "Files"; a driver named Driver A gives "Driver A - Files" with
            // the default text.
            Title(string.IsNullOrEmpty(_driverName) ? LocDriverDownloadFiles.GetText() : LocDriverDownloadFilesOf.GetText(null, new List<bbLocParam> { bbLocParam.Text(_driverName) }));
        }

        public override void LoadData()
        {
            LoadFileList();
        }

        protected override void OnInvalidated()
        {
            Title();
        }

        /// <summary>
        /// Does nothing until a driver identity is set. Exceptions are shown in an error dialog,
        /// because this async void method has no caller to receive them.
        /// </summary>
        private async void LoadFileList()
        {
            if (_driverIdentity == null || GetDriverClient() == null)
                return;

            try
            {
                var response = await GetDriverClient()!.DriverFilesLoadInfo(new API_DriverFilesLoadInfo_Request { Token = GetAccessToken(), DriverIdentity = _driverIdentity });
                // The data source takes a list of objects, so the typed file list is cast before
                // loading, replacing the previous rows.
                _fileListSource.Load(response.Files.Cast<object>().ToList());
                Invalidate(0, false, false);
            }
            catch (Exception ex)
            {
                await uiDialog_Error.Show(ex);
            }
        }

        /// <summary>
        /// Uses the last clicked row; the button handler does nothing if no driver or file has been
        /// set.
        /// </summary>
        private void OnViewDetail(uiButton c)
        {
            if (_selectedFile != null && _driverIdentity != null)
                GetMainPage()?.Open(_driverIdentity, _selectedFile);
        }
    }
}
