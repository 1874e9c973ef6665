/*
 * Shows the details of one downloaded file, for either a driver or a vehicle. Each SetFileInfo
 * overload records which identity and file hash to use and clears the other identity. It then
 * updates the title, invalidates the main page and starts the asynchronous load. LoadFileInfo
 * shows a wait dialog and calls the driver or vehicle analyze request. FillFileInfo caches the
 * returned FileInfo, rebuilds the property panel and replaces every node in the detail tree.
 * OnInvalidated later redraws the title and panel from that cached result without contacting the
 * server again.
 */
using System;
using System.Collections.Generic;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.App.Framework;
using FileInfo = lornerex.NorvaBex.API.Interface.FileInfo;

namespace lornerex.NorvaBex.App.Pages
{
    internal class DriverDownloadFileDetailPage : PageBase
    {
        private static readonly bbLoc LocFileDetail = new bbLoc("fileDetail_LblFileDetail", "File detail", bbLocalizationPriority.NoOverload, "fileDetail_LblFileDetail");
        /// <summary>
        /// The %1 placeholder is replaced by the file name in UpdateTitle.
        /// </summary>
        private static readonly bbLoc LocFileDetailOf = new bbLoc("fileDetail_LblFileDetailOf", "File detail of %1", bbLocalizationPriority.NoOverload, "fileDetail_LblFileDetailOf");
        private static readonly bbLoc LocWaiting = new bbLoc("fileDetail_lblWaiting", "fileDetail_prgFileInfo", bbLocalizationPriority.NoOverload, "fileDetail_lblWaiting");

        /// <summary>
        /// Assigned in InitForm. OnInvalidated skips the panel while this is null, and
        /// FillMetaPanel assumes it has been set.
        /// </summary>
        private uiObject? _metaPanel;
        private uiTree _detailTree;
        private string? _driverIdentity;
        private string? _vehicleIdentity;
        private string _fullCardNumber = string.Empty;

        private string _fileHash = string.Empty;
        private string _fileName = string.Empty;

        /// <summary>
        /// The last analysis result, kept so the panel can be rebuilt on invalidation. It is null
        /// before any successful load, or when the response carried no FileInfo.
        /// </summary>
        private FileInfo? _fileInfo;

        public DriverDownloadFileDetailPage(string? id = null, uiStyle? style = null) : base(id, style)
        {
            InitForm();
        }

        private void InitForm()
        {
            Title((string)LocFileDetail);
            _metaPanel = this.AddPropertyPanel();
            _detailTree = Add<uiTree>(t => t.Setup.Layout_Dock_Fill().Size_Fit());
        }

        /// <summary>
        /// Driver variant: clearing the vehicle identity makes LoadFileInfo take the driver branch,
        /// which also sends the card number.
        /// </summary>
        public void SetFileInfo(string driverIdentity, DriverDownloadFileInfo fileInfo)
        {
            _driverIdentity = driverIdentity;
            _vehicleIdentity = null;
            _fullCardNumber = fileInfo.FullCardNumber;
            _fileHash = fileInfo.FileHash;
            _fileName = fileInfo.FileName;

            UpdateTitle();
            GetMainPage()?.Invalidate(GetRefreshDataInvalidates());
            LoadFileInfo();
        }

        /// <summary>
        /// Vehicle variant: the driver identity and card number are cleared so no driver data leaks
        /// into the vehicle request.
        /// </summary>
        public void SetFileInfo(string vehicleIdentity, VehicleDownloadFileInfo fileInfo)
        {
            _driverIdentity = null;
            _vehicleIdentity = vehicleIdentity;
            _fullCardNumber = string.Empty;
            _fileHash = fileInfo.FileHash;
            _fileName = fileInfo.FileName;

            UpdateTitle();
            GetMainPage()?.Invalidate(GetRefreshDataInvalidates());
            LoadFileInfo();
        }

        private void UpdateTitle()
        {
            // An empty file name gives the plain title; a name such as a.ddd gives "File detail of
            // a.ddd" with the default text.
            Title(string.IsNullOrEmpty(_fileName) ? LocFileDetail.GetText() : LocFileDetailOf.GetText(null, new List<bbLocParam> { bbLocParam.Text(_fileName) }));
        }

        public override void LoadData()
        {
            LoadFileInfo();
        }

        protected override void OnInvalidated()
        {
            UpdateTitle();
            if (_metaPanel == null)
                return;
            FillMetaPanel();
            Invalidate(0, false, false);
        }

        /// <summary>
        /// Returns before any dialog is shown when neither identity is set or no client is
        /// available. The method is async void, so the try/catch is what keeps request failures
        /// from escaping.
        /// </summary>
        private async void LoadFileInfo()
        {
            if ((_driverIdentity == null && _vehicleIdentity == null) || GetDriverClient() == null)
                return;
            var progress = new bbAppProgress_ths("pnlUpload_prgProcess", null);
            var dialog = uiDialog_Wait.Show(this, progress, LocWaiting.GetText());

            try
            {
                progress.WriteBegin("fileDetail_prgFileInfo", ConsoleColor.DarkMagenta);
                FileInfo? fileInfo;
                // The SetFileInfo overloads leave only one identity non-null, so this check picks
                // the request that matches how the page was opened.
                if (_driverIdentity != null)
                {
                    var response = await GetDriverClient()!.DriverFileAnalyze(new API_DriverFileAnalyze_Request
                    {
                        Token = GetAccessToken(), DriverIdentity = _driverIdentity, FullCardNumber = _fullCardNumber, FileHash = _fileHash
                    });
                    fileInfo = response.FileInfo;
                }
                else
                {
                    var response = await GetDriverClient()!.VehicleFileAnalyze(new API_VehicleFileAnalyze_Request
                    {
                        Token = GetAccessToken(), VehicleIdentity = _vehicleIdentity, FileHash = _fileHash
                    });
                    fileInfo = response.FileInfo;
                }

                FillFileInfo(fileInfo);
                progress.WriteEnd("sys_Done", ConsoleColor.DarkMagenta);
            }
            catch (Exception ex)
            {
                // The failure is written to the progress output shown in the wait dialog rather
                // than rethrown.
                progress.WriteError($"sys_Error:\n{ex.Message}", string.Empty, ConsoleColor.Red);
            }

            // Placed after the try/catch so the wait dialog is accepted whether the analysis
            // succeeded or failed.
            dialog.DialogResult.Accept();
        }

        /// <summary>
        /// Driver card information is preferred when both parts are present. With neither part, the
        /// tree is still cleared, so nodes from a previous file do not remain.
        /// </summary>
        private void FillFileInfo(FileInfo? fileInfo)
        {
            _fileInfo = fileInfo;
            FillMetaPanel();

            StringTree? detail = null;
            if (fileInfo?.DriverCardFileInfo != null)
            {
                detail = fileInfo.DriverCardFileInfo.DetailedInformations;
            }
            else if (fileInfo?.VehicleFileInfo != null)
            {
                detail = fileInfo.VehicleFileInfo.DetailedInformations;
            }

            // The clear and rebuild are bracketed by BeginUpdate/EndUpdate so the tree is
            // refreshed once rather than per node.
            _detailTree.BeginUpdate();
            _detailTree.Root.Clear();
            if (detail != null)
            {
                // Top-level nodes get keys "0", "1", and so on; Add extends them for descendants.
                int nodeIndex = 0;
                foreach (var node in detail.Children)
                    Add(_detailTree.Root, node, nodeIndex++.ToString());
            }

            _detailTree.EndUpdate();

            Invalidate(0, false, false);
        }

        private void FillMetaPanel()
        {
            // Cleared first so switching between a driver file and a vehicle file leaves no stale
            // rows. With no cached info, the panel stays empty.
            _metaPanel!.Clear();
            var fileInfo = _fileInfo;
            if (fileInfo == null)
                return;
            if (fileInfo.DriverCardFileInfo != null)
            {
                TachoCardFileInfo tachograph = fileInfo.DriverCardFileInfo;
                _metaPanel.Property(LocCardID.GetText(), tachograph.CardInformations.CardIdentification.ToFullCardNumber());
                // Timestamps are converted to local time and shown in a fixed sortable format.
                _metaPanel.Property(LocDownloadTime.GetText(), tachograph.LastCardDownload.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"));
                FillMetaSignature(tachograph.SignatureOK, tachograph.SignatureMessage);
            }
            else if (fileInfo.VehicleFileInfo != null)
            {
                VehicleFileInfo vehicle = fileInfo.VehicleFileInfo;
                _metaPanel.Property(LocVIN.GetText(), vehicle.VIN);
                _metaPanel.Property(LocDownloadTime.GetText(), vehicle.LastVehicleDownload.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss"));
                FillMetaSignature(vehicle.SignatureOK, vehicle.SignatureMessage);
            }
        }

        /// <summary>
        /// A valid signature lists the message under the Sign label. A failed one adds a
        /// warning-coloured entry whose label embeds the message through %1.
        /// </summary>
        private void FillMetaSignature(bool signatureOk, string signatureMessage)
        {
            if (signatureOk)
                _metaPanel!.Property(LocSign.GetText(), signatureMessage);
            else
                _metaPanel!.Property(LocFileVerify.GetText(null, new List<bbLocParam> { bbLocParam.Text(signatureMessage) }), PageExtensions.WarningColor, false);
        }

        private static readonly bbLoc LocCardID = new bbLoc("driverList_grdCardID", "卡号", bbLocalizationPriority.NoOverload, "driverList_grdCardID");
        private static readonly bbLoc LocDownloadTime = new bbLoc("fileDetail_lblDownloadTime", "下载时间", bbLocalizationPriority.NoOverload, "fileDetail_lblDownloadTime");
        private static readonly bbLoc LocVIN = new bbLoc("vehicleList_grdVIN", "车辆识别码", bbLocalizationPriority.NoOverload, "vehicleList_grdVIN");
        private static readonly bbLoc LocSign = new bbLoc("driverFile_lblSign", "Sign", bbLocalizationPriority.NoOverload, "driverFile_lblSign");
        private static readonly bbLoc LocFileVerify = new bbLoc("driverFile_lblFileVerify", "File verify fail: %1", bbLocalizationPriority.NoOverload, "driverFile_lblFileVerify");

        /// <summary>
        /// Recursively mirrors the StringTree. The third child of node "0" gets key "0-2", and its
        /// first child gets "0-2-0", so keys stay unique along each path.
        /// </summary>
        private void Add(uiTreeNode node, StringTree item, string key)
        {
            var subNode = node.AddNode(key, item.Value);
            int index = 0;
            foreach (var child in item.Children)
                Add(subNode, child, $"{key}-{index++}");
        }
    }
}
