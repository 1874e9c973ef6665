/*
 * Editor page for one stored import source. It shows the source's settings, last-run status and
 * actions in three panels, and lets the user change each field through dialogs. It can also upload
 * the source's files to the API. Load fetches the record by guid from ImportListStore, and each
 * edit saves it back through Save_Tool, which rebuilds the panels. Start_Import checks the
 * settings on the UI thread, then Run_Import lists files from a folder or an SFTP client on a
 * worker task and uploads the new ones. It then stores the updated SentKeys, last run and error.
 * The worker reports back only through volatile flags, which Animate reads on a later frame.
 */
using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.App;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ShellPages
{
    /// <summary>
    /// Page bound to a single ImportItem. Every handler returns early while item is still null,
    /// which is the state between construction and a successful Load.
    /// </summary>
    class ImportSourcePage : ShellCore.MainShellPage
    {
        // ── Controls ─────────────────────────────────────────
        uiObject settingsPanel, statusPanel, actionsPanel;
        /// <summary>
        /// Kept as fields so ApplyLanguage can change their text without rebuilding the layout.
        /// </summary>
        uiText settingsTitle, statusTitle, actionsTitle;

        // ── Editor state ─────────────────────────────────────
        ImportItem item;
        /// <summary>
        /// True while an import is in flight. Start_Import returns early while it is set, so at
        /// most one Run_Import runs per page at a time. The worker thread writes it, hence
        /// volatile.
        /// </summary>
        volatile bool importRunning;
        /// <summary>
        /// Raised by Run_Import when it finishes. Animate clears it and rebuilds the panels on the
        /// UI thread, so the worker never touches controls itself.
        /// </summary>
        volatile bool refreshPending;
        /// <summary>
        /// Set only when a run uploaded at least one file with no error and no cancel. Animate
        /// reads it after the refresh and then leaves the page.
        /// </summary>
        volatile bool importSucceeded;

        /// <summary>
        /// Only builds the empty sections. The content comes later from Load, once item is known.
        /// </summary>
        public ImportSourcePage(string Caption = null, uiStyle Style = null)
            : base(Caption, Style)
        {
            this.Build_Layout();
        }

        // ═════════════════════════════════════════════════════
        #region Layout
        // ═════════════════════════════════════════════════════

        void Build_Layout()
        {
            // A generic caption until Refresh_Tool replaces it with a title that includes the item
            // name.
            base.SetTitle((string)locCaption);
            // The call order sets the visual order of the sections: settings first, then status,
            // then actions.
            global::쯒.쯨.AddSectionHeader(this, out settingsTitle, (string)locSettings);
            settingsPanel = global::쯒.쯨.AddPanel(this);

            global::쯒.쯨.AddSectionHeader(this, out statusTitle, (string)locStatus);
            statusPanel = global::쯒.쯨.AddPanel(this);

            global::쯒.쯨.AddSectionHeader(this, out actionsTitle, (string)locActions);
            actionsPanel = global::쯒.쯨.AddPanel(this);
        }

        #endregion

        // ═════════════════════════════════════════════════════
        #region Refresh
        // ═════════════════════════════════════════════════════

        protected override void ApplyLanguage()
        {
            base.SetTitle((string)locCaption);
            // Guards against a call before Build_Layout has created the panels, because the title
            // fields below would still be null.
            if (settingsPanel == null) return;
            settingsTitle.Setup.Text(locSettings.GetText());
            statusTitle.Setup.Text(locStatus.GetText());
            actionsTitle.Setup.Text(locActions.GetText());

            // Rebuilds the rows so their captions use the new language. Refresh_Tool does nothing
            // while item is null.
            Refresh_Tool();
        }

        /// <summary>
        /// Turns a flag into localized yes or no text, as used in the Recursive and delete-after
        /// rows.
        /// </summary>
        internal static string YesNoText(bool c) => (c ? locYes : locNo).GetText();

        /// <summary>
        /// Clears and refills all three panels from item each time instead of updating single rows.
        /// A change to item only shows after this runs, which Save_Tool and Animate take care of.
        /// </summary>
        void Refresh_Tool()
        {
            if (item == null) return;
            base.SetTitle(locTitle.GetText(null, [bbLocParam.Text(item.Name)]));
            // Pushes the new title to the shell as well, since the shell shows its own copy of it.
            base.GetShell()?.SetTitleText(base.GetTitle());

            settingsPanel.Clear();
            // Each row is a button wired to the handler that edits that field. The handler saves
            // and then comes back here to rebuild.
            global::쯒.쯨.쯒(settingsPanel, locName.GetText(null, [bbLocParam.Text(item.Name)]), Select_Name, false, false, false, false);
            // The item type picks the field set: this branch shows Path, Recursive and SourceMode,
            // and the other branch shows the SFTP fields.
            if (item.Type == global::ShellCore.ImportSourceKind.쯒)
            {
                // When Path is blank, the row shows the "none" caption and the fourth argument
                // becomes true. The other unset rows pass the same flag.
                global::쯒.쯨.쯒(settingsPanel, string.IsNullOrWhiteSpace(item.Path) ? locPathNone.GetText() : locPath.GetText(null, [bbLocParam.Text(item.Path)]),
                             Select_ImportAppDir, false, string.IsNullOrWhiteSpace(item.Path), false, false);
                global::쯒.쯨.쯒(settingsPanel, locRecursive.GetText(null, [bbLocParam.Text(YesNoText(item.Recursive))]), Select_ImportRecursive, false, false, false, false);
                global::쯒.쯨.쯒(settingsPanel, ImportPage.GetProcessedFilesModeCaption(item.SourceMode), Select_SourceMode, false, false, false, false);
            }
            else
            {
                // Server and port share one row, the port as text, matching the combined value
                // that Select_SftpServer edits.
                global::쯒.쯨.쯒(settingsPanel, string.IsNullOrWhiteSpace(item.SftpServer) ? locServerNone.GetText() : locServer.GetText(null, [bbLocParam.Text(item.SftpServer), bbLocParam.Text(item.SftpPort.ToString())]),
                             Select_SftpServer, false, string.IsNullOrWhiteSpace(item.SftpServer), false, false);
                global::쯒.쯨.쯒(settingsPanel, string.IsNullOrWhiteSpace(item.SftpUser) ? locUserNone.GetText() : locUser.GetText(null, [bbLocParam.Text(item.SftpUser)]),
                             Select_SftpUser, false, string.IsNullOrWhiteSpace(item.SftpUser), false, false);
                // The row shows only whether a password is set, never its value.
                global::쯒.쯨.쯒(settingsPanel, string.IsNullOrEmpty(item.SftpPassword) ? locPasswordNone.GetText() : locPasswordSet.GetText(),
                             Select_SftpPass, false, string.IsNullOrEmpty(item.SftpPassword), false, false);
                global::쯒.쯨.쯒(settingsPanel, locSftpPath.GetText(null, [bbLocParam.Text(item.SftpPath)]), Select_SftpPath, false, false, false, false);
                global::쯒.쯨.쯒(settingsPanel, locRecursive.GetText(null, [bbLocParam.Text(YesNoText(item.Recursive))]), Select_ImportRecursive, false, false, false, false);
                global::쯒.쯨.쯒(settingsPanel, locDeleteAfter.GetText(null, [bbLocParam.Text(YesNoText(item.SftpDeleteAfter))]), Select_SftpDeleteA, false, false, false, false);
            }
            statusPanel.Clear();
            // DateTime.MinValue means no clean run yet, because Run_Import sets LastRun only after
            // a run with no error and no cancel.
            if (item.LastRun == DateTime.MinValue)
            {
                global::쯒.쯨.AddTextLine(statusPanel, locNeverRun.GetText(), (SKColor?)null, false);
            }
            else
            {
                // LastRun is stored in UTC (Run_Import takes DateTime.UtcNow), so it is compared
                // with UtcNow here and only converted with ToLocalTime for display. The cast
                // truncates: 2.9 days gives 2.
                var days = (int)(DateTime.UtcNow - item.LastRun).TotalDays;
                global::쯒.쯨.AddTextLine(statusPanel, locLastRun.GetText(null, [bbLocParam.Text(global::쯒.쯨.FormatDays(days)), bbLocParam.Text(item.LastRun.ToLocalTime().ToString(a.nj.쮉쯪()))]), (SKColor?)null, false);
            }
            // Run_Import always writes LastError, even as an empty string, so a clean run removes
            // this line.
            if (!string.IsNullOrEmpty(item.LastError))
            {
                global::쯒.쯨.AddTextLine(statusPanel, locLastError.GetText(null, [bbLocParam.Text(item.LastError)]), global::쯒.쯨.쯦, false);
            }
            actionsPanel.Clear();
            // Import skips files whose key is already in SentKeys. Import all passes force and
            // sends every matching file.
            global::쯒.쯨.쯒(actionsPanel, locImport.GetText(), Import, true, false, false, false);
            global::쯒.쯨.쯒(actionsPanel, locImportAll.GetText(), Import_All, false, false, false, false);
            global::쯒.쯨.쯒(actionsPanel, locDelete.GetText(), Select_Delete, false, true, true, false);

            // The panels changed size, so the layout must be measured again.
            Invalidate_Layout();
        }

        /// <summary>
        /// Runs on the UI thread each frame. It is where the worker's results become visible.
        /// </summary>
        public override void Animate(uiAnimationContext ac)
        {
            base.Animate(ac);
            if (refreshPending)
            {
                // Cleared before the rebuild, so a flag raised again during it is caught on the
                // next frame instead of being lost.
                refreshPending = false;
                Refresh_Tool();
                base.GetShell()?.RefreshFastFor(30);
                if (importSucceeded)
                {
                    importSucceeded = false;
                    // After a successful import the page hands over to the shell's home view.
                    // importSucceeded is cleared first so this happens only once.
                    base.GetShell()?.ShowHome();
                }
            }
        }

        #endregion

        // ═════════════════════════════════════════════════════
        #region Loading / Saving
        // ═════════════════════════════════════════════════════

        public async void Load(string guid)
        {
            // If no record matches the guid, the page removes itself from the shell rather than
            // show an empty editor.
            item = await global::lornerex.NorvaBex.App.Services.ImportListStore.FindAsync(guid);
            if (item == null)
            {
                base.GetShell()?.PopPage();
                return;
            }
            Refresh_Tool();
        }

        /// <summary>
        /// The shared tail of every edit handler: persist the whole item, then rebuild the panels
        /// from it.
        /// </summary>
        async Task Save_Tool()
        {
            if (item == null) return;
            await global::lornerex.NorvaBex.App.Services.ImportListStore.UpsertAsync(item);
            Refresh_Tool();
        }

        #endregion

        // ═════════════════════════════════════════════════════
        #region Common Button / Selection
        // ═════════════════════════════════════════════════════

        async void Select_Name(uiButton button)
        {
            if (item == null) return;
            // A null, empty or whitespace result leaves the name unchanged. Otherwise the trimmed
            // text replaces it.
            var _name = await uiDialog_Input.Show(locEnterName.GetText(), item.Name, false, null);
            if (string.IsNullOrWhiteSpace(_name)) return;
            item.Name = _name.Trim();
            await Save_Tool();
        }

        async void Select_ImportRecursive(uiButton button)
        {
            if (item == null) return;
            // A toggle with no dialog. Each press flips the flag and saves at once.
            item.Recursive = !item.Recursive;
            await Save_Tool();
        }

        async void Select_Delete(uiButton button)
        {
            if (item == null) return;
            // Only a confirmed choice removes the record by GUID and closes the page. Nothing is
            // saved before removal.
            bool _val = await uiDialog_Confirm.Show(locDeleteConfirm.GetText(null, [bbLocParam.Text(item.Name)]), locDeleteYes.GetText(), locDeleteNo.GetText());
            if (_val)
            {
                await global::lornerex.NorvaBex.App.Services.ImportListStore.RemoveAsync(item.GUID);
                base.GetShell()?.PopPage();
            }
        }

        #endregion

        // ═════════════════════════════════════════════════════
        #region Root Type Buttons / Selection
        // ═════════════════════════════════════════════════════

        async void Select_ImportAppDir(uiButton button)
        {
            if (item == null) return;
            // A blank picker result keeps the old Path. The chosen folder is stored as returned,
            // without trimming.
            var dir = await bbApp.Storage.PickFolderAsync((string)locPickFolder, null);
            if (string.IsNullOrWhiteSpace(dir)) return;
            item.Path = dir;
            await Save_Tool();
        }

        async void Select_SourceMode(uiButton button)
        {
            if (item == null) return;
            // Offers three modes whose values are strings. The current SourceMode is passed as a
            // string so the matching entry can be preselected, and the chosen value is parsed back
            // to an int.
            var _val = await global::Dialogs.ChoiceDialog.Show(ImportPage.쮫.GetText(),
                    new uiComboItem[]
                    {
                        new uiComboItem(a.nj.쯚쯠(), ImportPage.쯼.GetText()),
                        new uiComboItem(a.nj.쯦쯛(), ImportPage.쯻.GetText()),
                        new uiComboItem(a.nj.쮄쯏(), ImportPage.쯑.GetText()),
                    },
                    item.SourceMode.ToString());
            if (_val == null) return;
            // A result that is not a number leaves SourceMode unchanged.
            if (!int.TryParse(_val, out int sourcemode)) return;
            item.SourceMode = sourcemode;
            await Save_Tool();
        }

        #endregion

        // ═════════════════════════════════════════════════════
        #region Sftp Buttons / Selection
        // ═════════════════════════════════════════════════════

        async void Select_SftpDeleteA(uiButton button)
        {
            if (item == null) return;
            item.SftpDeleteAfter = !item.SftpDeleteAfter;
            await Save_Tool();
        }

        async void Select_SftpServer(uiButton button)
        {
            if (item == null) return;
            // Pre-fills the current server and port as one string, or a default text when no
            // server is set.
            var _name = await uiDialog_Input.Show(locEnterServer.GetText(), string.IsNullOrWhiteSpace(item.SftpServer) ? a.nj.쮲() : $"{item.SftpServer}{a.nj.쮣()}{item.SftpPort}", false, null);
            if (string.IsNullOrWhiteSpace(_name)) return;
            // The input is split on ':'. The first part becomes the host, and the second part is
            // the port if it parses, else 22. For example, "host:2222" gives port 2222, while
            // "host" or "host:abc" gives 22. Any parts after the second are ignored.
            var _val = _name.Trim().Split(':');
            item.SftpServer = _val[0];
            item.SftpPort = _val.Length > 1 && int.TryParse(_val[1], out var p) ? p : 22;
            await Save_Tool();
        }

        async void Select_SftpUser(uiButton button)
        {
            if (item == null) return;
            var _name = await uiDialog_Input.Show(locEnterUser.GetText(), item.SftpUser, false, null);
            if (string.IsNullOrWhiteSpace(_name)) return;
            item.SftpUser = _name.Trim();
            await Save_Tool();
        }

        async void Select_SftpPass(uiButton button)
        {
            if (item == null) return;
            // The password is neither trimmed nor checked for whitespace; only null or empty input
            // is rejected, which keeps the stored one.
            var _val = await uiDialog_Input.ShowPassword(locEnterPassword.GetText(), locPasswordHint.GetText());
            if (string.IsNullOrEmpty(_val)) return;
            item.SftpPassword = _val;
            await Save_Tool();
        }

        async void Select_SftpPath(uiButton button)
        {
            if (item == null) return;
            var _val = await uiDialog_Input.Show(locEnterSftpPath.GetText(), item.SftpPath, false, null);
            // A blank path is rejected, so once set, SftpPath can only be replaced, not cleared,
            // from this page.
            if (string.IsNullOrWhiteSpace(_val)) return;
            item.SftpPath = _val.Trim();
            await Save_Tool();
        }

        #endregion

        // ═════════════════════════════════════════════════════
        #region Buttons / selection
        // ═════════════════════════════════════════════════════

        private void Import(uiButton button)
            => this.Start_Import(false);
        /// <summary>
        /// Passing true makes Run_Import ignore SentKeys and queue every matching file.
        /// </summary>
        private void Import_All(uiButton button)
            => this.Start_Import(true);

        #endregion

        #region Implmentation

        /// <summary>
        /// One pending upload. Reading and post-processing are deferred as delegates, so listing
        /// touches only metadata. Bytes are loaded only when the file's turn comes, and AfterImport
        /// runs only after a successful save.
        /// </summary>
        class ImportFile
        {
            public long Size;
            public Func<byte[]> ReadBytes;
            public Action AfterImport;
            /// <summary>
            /// The identity stored in SentKeys to tell whether this file version was already
            /// uploaded.
            /// </summary>
            public string Key = a.nj.쮲();
            public string Name = a.nj.쮲();
        }

        /// <summary>
        /// Builds the key from the lowercased path relative to root, the length and the last-write
        /// ticks. Any change to size or write time gives a new key, so the file is sent again. For
        /// example, root C:\in and file C:\in\Sub\File1 give "sub\file1" plus separator, length,
        /// separator and ticks.
        /// </summary>
        static string Get_FileKey(System.IO.FileInfo file, string root)
        {
            var _name = Path.GetRelativePath(root, file.FullName).ToLowerInvariant();
            return $"{_name}{a.nj.쮨쯆()}{file.Length}{a.nj.쮨쯆()}{file.LastWriteTimeUtc.Ticks}";
        }

        void Start_Import(bool force)
        {
            // Returns silently when a run is active, no item is loaded, or no API is available.
            if (this.importRunning || this.item == null || base.GetApi() == null) return;
            // This item type needs a folder Path that exists. The other type needs server, user
            // and password before anything starts.
            if (this.item.Type == global::ShellCore.ImportSourceKind.쯒)
            {
                if (string.IsNullOrWhiteSpace(item.Path))
                {
                    uiDialog_Message.Show(this, locPathMissing.GetText(), null);
                    return;
                }
                if (!Directory.Exists(item.Path))
                {
                    uiDialog_Message.Show(this, locPathNotFound.GetText(null, [bbLocParam.Text(item.Path)]), null);
                    return;
                }
            }
            else if (string.IsNullOrWhiteSpace(item.SftpServer) || string.IsNullOrWhiteSpace(item.SftpUser) || string.IsNullOrEmpty(item.SftpPassword))
            {
                uiDialog_Message.Show(this, locSftpMissing.GetText(), null);
                return;
            }
            // Set on the UI thread before Task.Run, so a second click during start-up cannot start
            // another run.
            this.importRunning = true;
            // Captured at start, so LastRun records when the run began, not when it finished.
            var time = DateTime.UtcNow;
            // The progress object is shared with the wait dialog. Run_Import checks its
            // CancelRequest between steps to stop early.
            var progress = new bbAppProgress_ths(a.nj.쯼쯸(), null);
            var wait = uiDialog_Wait.Show(this, progress, locImporting.GetText(null, [bbLocParam.Text(item.Name)]), true);
            // Not awaited: the result comes back through the volatile flags and Invalidate at the
            // end of Run_Import.
            Task.Run(() => Run_Import(force, time, progress, wait));
        }

        /// <summary>
        /// Lists candidate files, uploads each, optionally finalizes, then prunes SentKeys and
        /// saves the item. errorMessage stays empty on success. A failed file sets it to that
        /// file's failure, so the last one wins, and a failure outside the file loop sets it to
        /// that message.
        /// </summary>
        async Task Run_Import(bool force, DateTime time, bbAppProgress_ths progress, uiDialog_Wait wait)
        {
            var imported = 0;
            var total = 0;
            var errorMessage = a.nj.쮲();
            // Declared outside the try so the finally block can dispose the client whatever
            // happens.
            global::lornerex.NorvaBex.App.Services.SftpImportClient sftp = null;
            try
            {
                try
                {
                    // A snapshot of keys uploaded by earlier runs, kept in a set for fast lookups
                    // while listing.
                    var sentKeys = new HashSet<string>(item.SentKeys);
                    // Records every matching file that exists now, sent or not. It is used at the
                    // end to drop keys of files that are gone.
                    var foundKeys = new List<string>();
                    var items = new List<ImportFile>();
                    if (item.Type == global::ShellCore.ImportSourceKind.쯒)
                    {
                        progress.WriteBegin(a.nj.쯫쯞(), ConsoleColor.DarkMagenta);
                        var option = item.Recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
                        foreach (var file in new DirectoryInfo(item.Path).EnumerateFiles(a.nj.쯫쮄(), option))
                        {
                            // Only files whose extension equals one of two values, ignoring case,
                            // are considered. Other files are neither queued nor tracked.
                            if (file.Extension.Equals(a.nj.쯪쯄(), StringComparison.OrdinalIgnoreCase) || file.Extension.Equals(a.nj.쯪쯳(), StringComparison.OrdinalIgnoreCase))
                            {
                                var key = Get_FileKey(file, item.Path);
                                foundKeys.Add(key);
                                // A file is queued when forced or when this exact version has not
                                // been sent.
                                if (force || !sentKeys.Contains(key))
                                {
                                    var filepath = file.FullName;
                                    // filepath is copied into a local so each closure reads its
                                    // own file. After import the file goes to
                                    // ImportPage.MoveOrDeleteProcessedFile with the item's
                                    // SourceMode.
                                    items.Add(new ImportFile()
                                    {
                                        Key = key,
                                        Name = file.Name,
                                        Size = file.Length,
                                        ReadBytes = () => File.ReadAllBytes(filepath),
                                        AfterImport = () => ImportPage.MoveOrDeleteProcessedFile(filepath, item.SourceMode, progress),
                                    });
                                }
                            }
                        }
                    }
                    else
                    {
                        progress.WriteBegin(string.Concat(a.nj.쯫쯫(), item.SftpServer, a.nj.쯚쮙()), ConsoleColor.DarkMagenta);
                        // The client is built from the item's SFTP settings and disposed in the
                        // outer finally block.
                        sftp = new global::lornerex.NorvaBex.App.Services.SftpImportClient(item);
                        progress.WriteMessage(a.nj.쯫쮣(), ConsoleColor.White);
                        var client = sftp;
                        foreach (var file in client.ListFiles(item.SftpPath, item.Recursive))
                        {
                            // Unlike Get_FileKey, this uses the full remote path, so a file keeps
                            // its key whatever SftpPath points to.
                            var key = $"{file.FullName.ToLowerInvariant()}{a.nj.쮨쯆()}{file.Length}{a.nj.쮨쯆()}{file.LastWriteTimeUtc.Ticks}";
                            foundKeys.Add(key);
                            if (force || !sentKeys.Contains(key))
                            {
                                var remotePath = file.FullName;
                                // Download happens only when the file is processed. The remote
                                // file is deleted after import only when SftpDeleteAfter is set;
                                // otherwise AfterImport is null.
                                items.Add(new ImportFile()
                                {
                                    Key = key,
                                    Name = file.Name,
                                    Size = file.Length,
                                    ReadBytes = () => client.Download(remotePath),
                                    AfterImport = item.SftpDeleteAfter ? () => client.Delete(remotePath) : null,
                                });
                            }
                        }
                    }
                    // total counts queued files, not found files. With nothing new to send, the
                    // end message reports the found count instead.
                    total = items.Count;
                    var sentNow = new HashSet<string>();
                    if (total == 0)
                    {
                        progress.WriteEnd($"{a.nj.쯫쯎()}{foundKeys.Count}{a.nj.쯫쮻()}", ConsoleColor.DarkMagenta);
                    }
                    else
                    {
                        progress.WriteMessage($"{a.nj.쯫쯸()}{total}{a.nj.쯫쮨()}", ConsoleColor.White);

                        foreach (var data in items)
                        {
                            // Checked before each file. Files left after a cancel are not recorded
                            // and are queued again next run.
                            if (progress.CancelRequest)
                            {
                                progress.WriteWarning(a.nj.쯫쯀(), ConsoleColor.Yellow);
                                break;
                            }

                            var file = data.Name;
                            try
                            {
                                // The shown position is imported + 1, so skipped, duplicate or
                                // failed files do not advance it.
                                progress.WriteProgress($"{a.nj.쯫쯸()}{imported + 1}{a.nj.쯪쯮()}{total}{a.nj.쯚쮄()}{file}", 0d, total, imported, ConsoleColor.DarkYellow);
                                // The limit is 32 MiB, which is 33,554,432 bytes. Larger files are
                                // warned about and skipped without being recorded, so each run
                                // tries them again. The warning gives whole MiB: 50,000,000 bytes
                                // shows as 47.
                                if (data.Size > 32 * 1024 * 1024)
                                {
                                    progress.WriteWarning($"{a.nj.쯫쯼()}{data.Size / (1024 * 1024)}{a.nj.쯫쯻()}{file}", ConsoleColor.Yellow);
                                    continue;
                                }

                                var filedata = data.ReadBytes();
                                var success = false;
                                var duplicate = false;
                                // Retries while the server answers Pending, waiting up to 100 ×
                                // 100 ms = 10 s between tries and checking cancel every 100 ms.
                                // Duplicate ends the loop without success. Any other result counts
                                // as success.
                                while (!progress.CancelRequest)
                                {
                                    var response = await base.GetApi().FileSave(new API_FileSave_Request()
                                    {
                                        Token = GetAccessToken(),
                                        Data = new FileData()
                                        {
                                            FileName = file,
                                            Bytes = filedata,
                                        }
                                    });
                                    if (response.Result == FileSaveResult.Pending)
                                    {
                                        progress.WriteMessage(a.nj.쯫쮝(), ConsoleColor.White);
                                        // wait for the server before retrying
                                        for (int w = 0; w < 100 && !progress.CancelRequest; w++)
                                        {
                                            await Task.Delay(100);
                                        }
                                        continue;
                                    }
                                    if (response.Result == FileSaveResult.Duplicate)
                                        duplicate = true;
                                    else
                                        success = true;
                                    break;
                                }
                                // A duplicate is reported as an error line but neither counted nor
                                // recorded, and it does not set errorMessage.
                                if (duplicate)
                                {
                                    progress.WriteError(string.Concat(a.nj.쯫쯑(), file), a.nj.쮲(), ConsoleColor.Red);
                                }
                                else if (success)
                                {
                                    imported++;
                                    // Only successful uploads add their key, and only these count
                                    // toward importSucceeded.
                                    sentNow.Add(data.Key);
                                    try
                                    {
                                        // A failing AfterImport gives a warning only. The file
                                        // stays counted and its key stays recorded.
                                        data.AfterImport?.Invoke();
                                    }
                                    catch (Exception _ex)
                                    {
                                        progress.WriteWarning(string.Concat(a.nj.쮨쯐(), file, a.nj.쮉쮓(), _ex.Message), ConsoleColor.Yellow);
                                    }
                                    filedata = null; // Release memory
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure of one file does not stop the loop. errorMessage keeps
                                // the file name and message of the last such failure.
                                progress.WriteError(string.Concat(a.nj.쯞쮷(), file, a.nj.쮉쮓(), ex.Message), a.nj.쮲(), ConsoleColor.Red);
                                errorMessage = string.Concat(file, a.nj.쯚쮄(), ex.Message);
                            }
                        }

                        // Finalize is requested only when the run was not cancelled, and any
                        // exception it throws is ignored.
                        if (!progress.CancelRequest)
                        {
                            try
                            {
                                progress.WriteMessage(a.nj.쯫쯰(), ConsoleColor.White);
                                await base.GetApi().FileSaveFinalize(new API_FileSaveFinalize_Request() { Token = GetAccessToken() });
                            }
                            catch { }
                        }
                        progress.WriteEnd($"{a.nj.쯫쮺()}{imported}{a.nj.쯫쯏()}{total}{a.nj.쯫쮗()}", ConsoleColor.DarkMagenta);
                    }
                    // Keeps only keys still present that were sent before or now. For example, old
                    // keys {A,B}, found {B,C,D} and sent now {C} give {B,C}: A's file is gone and
                    // D was not sent. This also runs when nothing was queued, which prunes stale
                    // keys.
                    item.SentKeys = foundKeys.Where(k => sentKeys.Contains(k) || sentNow.Contains(k)).ToList();
                }
                catch (Exception _ex)
                {
                    // Reached when listing, connecting or a step outside the per-file handler
                    // fails. SentKeys is then left unchanged.
                    errorMessage = _ex.Message;
                    progress.WriteError(string.Concat(a.nj.쯫쮅(), _ex.Message), a.nj.쮲(), ConsoleColor.Red);
                }
            }
            finally
            {
                // Closes the SFTP connection on every path. For folder items sftp is null and
                // nothing happens.
                sftp?.Dispose();
            }
            if (item != null)
            {
                // LastRun advances only on a clean, uncancelled run. LastError is overwritten
                // either way.
                if (string.IsNullOrEmpty(errorMessage) && !progress.CancelRequest)
                    item.LastRun = time;
                item.LastError = errorMessage;
                await global::lornerex.NorvaBex.App.Services.ImportListStore.UpsertAsync(item);
            }
            // Closes the wait dialog before the flags are raised.
            wait.DialogResult.Accept();
            importRunning = false;
            // Computed before refreshPending is set, so Animate sees the final value when it acts
            // on the refresh.
            importSucceeded = (imported > 0) && string.IsNullOrEmpty(errorMessage) && !progress.CancelRequest;
            refreshPending = true;
            // Requests a redraw so Animate runs and picks up refreshPending.
            Invalidate(100, false, false);
        }

        #endregion

        #region Localization

        /// <summary>
        /// Localized texts for the page. Those with placeholders are filled through GetText with
        /// bbLocParam values in Refresh_Tool, the handlers and Start_Import.
        /// </summary>
        static readonly bbLoc locCaption = new bbLoc(a.nj.쯼쮨(), a.nj.쮨쯘(), bbLocalizationPriority.Normal, a.nj.쯼쮫());
        static readonly bbLoc locSettings = new bbLoc(a.nj.쯼쯼(), a.nj.쯛쮔(), bbLocalizationPriority.Normal, a.nj.쯼쯻());
        static readonly bbLoc locStatus = new bbLoc(a.nj.쯼쯑(), a.nj.쮢쮿(), bbLocalizationPriority.Normal, a.nj.쯼쯰());
        static readonly bbLoc locActions = new bbLoc(a.nj.쯼쮺(), a.nj.쯼쯏(), bbLocalizationPriority.Normal, a.nj.쯼쮗());
        static readonly bbLoc locTitle = new bbLoc(a.nj.쯼쯞(), a.nj.쯼쮄(), bbLocalizationPriority.Normal, a.nj.쯼쯫());
        static readonly bbLoc locName = new bbLoc(a.nj.쯼쮣(), a.nj.쯼쯎(), bbLocalizationPriority.Normal, a.nj.쯼쮻());
        static readonly bbLoc locPathNone = new bbLoc(a.nj.쯼쯀(), a.nj.쯼쮅(), bbLocalizationPriority.Normal, a.nj.쯼쯟());
        static readonly bbLoc locPath = new bbLoc(a.nj.쯼쯕(), a.nj.쯼쯨(), bbLocalizationPriority.Normal, a.nj.쯼쮍());
        static readonly bbLoc locRecursive = new bbLoc(a.nj.쯼쮰(), a.nj.쯼쯅(), bbLocalizationPriority.Normal, a.nj.쯼쮑());
        static readonly bbLoc locYes = new bbLoc(a.nj.쯼쮡(), a.nj.쯼쮓(), bbLocalizationPriority.Normal, a.nj.쯼쯵());
        static readonly bbLoc locNo = new bbLoc(a.nj.쯼쮳(), a.nj.쯼쮈(), bbLocalizationPriority.Normal, a.nj.쯼쯽());
        static readonly bbLoc locServerNone = new bbLoc(a.nj.쯼쯾(), a.nj.쯼쮤(), bbLocalizationPriority.Normal, a.nj.쯼쮽());
        static readonly bbLoc locServer = new bbLoc(a.nj.쯼쯥(), a.nj.쯼쯤(), bbLocalizationPriority.Normal, a.nj.쯼쯌());
        static readonly bbLoc locUserNone = new bbLoc(a.nj.쯼쯍(), a.nj.쯼쮊(), bbLocalizationPriority.Normal, a.nj.쯼쯉());
        static readonly bbLoc locUser = new bbLoc(a.nj.쯼쮃(), a.nj.쯼쮘(), bbLocalizationPriority.Normal, a.nj.쯼쮼());
        static readonly bbLoc locPasswordNone = new bbLoc(a.nj.쯼쯯(), a.nj.쯼쮚(), bbLocalizationPriority.Normal, a.nj.쯼쮎());
        static readonly bbLoc locPasswordSet = new bbLoc(a.nj.쯼쯿(), a.nj.쯼쯧(), bbLocalizationPriority.Normal, a.nj.쯼쮖());
        static readonly bbLoc locSftpPath = new bbLoc(a.nj.쯼쮪(), a.nj.쯼쮆(), bbLocalizationPriority.Normal, a.nj.쯼쮏());
        static readonly bbLoc locDeleteAfter = new bbLoc(a.nj.쯼쯖(), a.nj.쯼쯈(), bbLocalizationPriority.Normal, a.nj.쯼쮠());
        static readonly bbLoc locNeverRun = new bbLoc(a.nj.쯼쯲(), a.nj.쯼쯹(), bbLocalizationPriority.Normal, a.nj.쯼쮧());
        static readonly bbLoc locLastError = new bbLoc(a.nj.쯼쮋(), a.nj.쯼쯩(), bbLocalizationPriority.Normal, a.nj.쯼쮐());
        static readonly bbLoc locLastRun = new bbLoc(a.nj.쯼쯗(), a.nj.쯼쯋(), bbLocalizationPriority.Normal, a.nj.쯼쮭());
        static readonly bbLoc locImport = new bbLoc(a.nj.쯼쮱(), a.nj.쯼쮕(), bbLocalizationPriority.Normal, a.nj.쯼쯭());
        static readonly bbLoc locImportAll = new bbLoc(a.nj.쯼쯃(), a.nj.쯼쯝(), bbLocalizationPriority.Normal, a.nj.쯼쮟());
        static readonly bbLoc locDelete = new bbLoc(a.nj.쯼쯡(), a.nj.쯼쯴(), bbLocalizationPriority.Normal, a.nj.쯼쮞());
        static readonly bbLoc locEnterName = new bbLoc(a.nj.쯼쮴(), a.nj.쯼쯁(), bbLocalizationPriority.Normal, a.nj.쯼쯷());
        static readonly bbLoc locPickFolder = new bbLoc(a.nj.쯼쯜(), a.nj.쯼쯂(), bbLocalizationPriority.Normal, a.nj.쯼쯺());
        static readonly bbLoc locEnterServer = new bbLoc(a.nj.쯼쮵(), a.nj.쯼쮸(), bbLocalizationPriority.Normal, a.nj.쯼쮾());
        static readonly bbLoc locEnterUser = new bbLoc(a.nj.쯼쮔(), a.nj.쯼쯆(), bbLocalizationPriority.Normal, a.nj.쯼쯇());
        static readonly bbLoc locEnterPassword = new bbLoc(a.nj.쯼쯢(), a.nj.쯼쯐(), bbLocalizationPriority.Normal, a.nj.쯼쮂());
        static readonly bbLoc locPasswordHint = new bbLoc(a.nj.쯼쮙(), a.nj.쯼쯱(), bbLocalizationPriority.Normal, a.nj.쯼쮛());
        static readonly bbLoc locEnterSftpPath = new bbLoc(a.nj.쯼쮬(), a.nj.쯼쯊(), bbLocalizationPriority.Normal, a.nj.쯼쮷());
        static readonly bbLoc locDeleteConfirm = new bbLoc(a.nj.쯼쮌(), a.nj.쯼쯓(), bbLocalizationPriority.Normal, a.nj.쯼쮦());
        static readonly bbLoc locDeleteYes = new bbLoc(a.nj.쯼쯮(), a.nj.쮲쯅(), bbLocalizationPriority.Normal, a.nj.쯼쮶());
        static readonly bbLoc locDeleteNo = new bbLoc(a.nj.쯼쮇(), a.nj.쮉쯕(), bbLocalizationPriority.Normal, a.nj.쯼쯘());
        static readonly bbLoc locPathMissing = new bbLoc(a.nj.쯼쯄(), a.nj.쯼쯳(), bbLocalizationPriority.Normal, a.nj.쯼쮿());
        static readonly bbLoc locPathNotFound = new bbLoc(a.nj.쯼쮥(), a.nj.쯼쯠(), bbLocalizationPriority.Normal, a.nj.쯼쮒());
        static readonly bbLoc locSftpMissing = new bbLoc(a.nj.쯼쯙(), a.nj.쯼쮁(), bbLocalizationPriority.Normal, a.nj.쯼쯔());
        /// <summary>
        /// Caption of the wait dialog opened by Start_Import, filled with the item name.
        /// </summary>
        static readonly bbLoc locImporting = new bbLoc(a.nj.쯻쯒(), a.nj.쯻쯚(), bbLocalizationPriority.Normal, a.nj.쯻쮉());

        #endregion
    }
}
