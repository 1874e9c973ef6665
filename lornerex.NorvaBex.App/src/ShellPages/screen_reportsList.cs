/*
 * Shows a page of reports fetched from the API, grouped under headers, followed by a list of
 * recent report results. LoadReports runs on the first Initialize, on each PrepareToShow and after
 * a language change. It then calls BuildList, which clears the page and rebuilds the groups plus
 * an empty recent panel. Animate refills that panel whenever the session status stamp changes.
 * Choosing a report either hands it to the shell, for reports registered in rep_Factory, or asks
 * the server to build it and polls the session dashboard for up to 60 seconds. A finished result
 * opens through its download link or through a temporary copy of its local file.
 */
using lornerex.App;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Reports;
using lornerex.NorvaBex.Core.Reports;
using lornerex.App.Localization;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ShellCore;
using a;

namespace ShellPages
{
    class screen_reportsList : ShellCore.MainShellPage
    {
        public screen_reportsList(string c = null, uiStyle g = null) : base(c, g)
        {
            base.SetTitle((string)screen_reportsList.locTitle);
        }

        /// <summary>
        /// All of these texts use High priority. locTitle is cast to string for the page title both
        /// in the constructor and in ApplyLanguage.
        /// </summary>
        private static readonly bbLoc locTitle = new bbLoc(nj.쯻쮁(), nj.쯛쮵(), bbLocalizationPriority.High, nj.쯻쯔());

        private static readonly bbLoc locOtherGroup = new bbLoc(nj.쯑쯒(), nj.쯶쯐(), bbLocalizationPriority.High, nj.쯑쯚());

        private static readonly bbLoc locRecent = new bbLoc(nj.쯑쮉(), nj.쯑쯪(), bbLocalizationPriority.High, nj.쯑쮜());

        private static readonly bbLoc locReport = new bbLoc(nj.쯑쯛(), nj.쯑찀(), bbLocalizationPriority.High, nj.쯑쮹());

        private static readonly bbLoc locSending = new bbLoc(nj.쯑쮩(), nj.쯑쮢(), bbLocalizationPriority.High, nj.쯑쯣());

        private static readonly bbLoc locBuilding = new bbLoc(nj.쯑쯦(), nj.쯑쯬(), bbLocalizationPriority.High, nj.쯑쮲());

        private static readonly bbLoc locReady = new bbLoc(nj.쯑쮝(), nj.쯑쯶(), bbLocalizationPriority.High, nj.쯑쮯());

        private static readonly bbLoc locWaitCaption = new bbLoc(nj.쯑쮮(), nj.쯑쯸(), bbLocalizationPriority.High, nj.쯑쮨());

        private static readonly bbLoc locTimeout = new bbLoc(nj.쯑쮫(), nj.쯑쯼(), bbLocalizationPriority.High, nj.쯑쯻());

        static screen_reportsList()
        {
            // This runs before the first instance is created, so rep_Factory.Contains in RunReport
            // can already recognise the report types from the assembly that holds
            // rep_UnknownTime_00.
            rep_Factory.RegisterAssembly(typeof(rep_UnknownTime_00).Assembly);
        }

        /// <summary>
        /// Each successful load replaces this list as a whole. The fallback on the load path keeps
        /// it from being null.
        /// </summary>
        private List<ReportInfo> reports = new List<ReportInfo>();

        /// <summary>
        /// Set on the first Initialize. Until then, ApplyLanguage updates only the title and skips
        /// the reload.
        /// </summary>
        private bool initialized;

        private uiObject recentList;

        private uiObject recentHeader;

        /// <summary>
        /// Animate compares this with ShellSession.GetStatusTime(). Resetting it to MinValue forces
        /// the next frame to rebuild the recent list.
        /// </summary>
        private DateTime lastRecentUpdate = DateTime.MinValue;

        public override void Initialize()
        {
            base.Initialize();
            // Initialize may run more than once, but the first load happens only once. Later
            // reloads come from PrepareToShow() and ApplyLanguage().
            if (initialized) return;
            initialized = true;
            LoadReports();
        }

        public override void PrepareToShow()
        {
            LoadReports();
        }

        private async Task LoadReports()
        {
            // With no API the call returns at once and the page keeps whatever it already showed.
            if (GetApi() == null) return;
            try
            {
                API_ReportsList_Response a = await GetApi().ReportsList(new API_ReportsList_Request()
                {
                    Token = GetAccessToken(),
                    Language = bbApp.Loc.CurrentLanguage
                });
                // A null Infos becomes an empty list, so BuildList then shows only the recent
                // section.
                reports = a.Infos ?? new List<ReportInfo>();
                BuildList();
            }
            catch (Exception c)
            {
                // A failed request leaves both reports and the page unchanged.
                await uiDialog_Error.Show(c);
            }
        }

        private void AddReportButton(uiObject c, ReportInfo g)
        {
            global::쯒.쯨.쯒(c, g.Name, i => RunReport(g), true);
            if (!string.IsNullOrEmpty(g.Description))
                global::쯒.쯨.AddTextLine(c, g.Description, null, true);
        }

        private void BuildList()
        {
            Clear();

            // Internal reports are hidden. For example, group B with smallest GroupSortOrder 1
            // comes before group A with 2, and ties are ordered by group name. Reports with no
            // GroupName go into one group titled with the locOtherGroup text.
            var list = reports
                .Where(x => !x.Internal)
                .GroupBy(x => !string.IsNullOrEmpty(x.GroupName) ? x.GroupName : locOtherGroup.GetText())
                .OrderBy(x => x.Min(y => y.GroupSortOrder))
                .ThenBy(x => x.Key);

            foreach (var group in list)
            {
                global::쯒.쯨.AddHeaderLine(this, group.Key);
                var a = global::쯒.쯨.AddPanel(this);
                foreach (var item in group.OrderBy(x => x.SortOrder).ThenBy(x => x.Name))
                    AddReportButton(a, item);
            }

            // The recent section is added last. The timestamp reset makes the next Animate fill
            // this new, empty panel.
            recentHeader = global::쯒.쯨.AddHeaderLine(this, locRecent.GetText());
            recentList = global::쯒.쯨.AddPanel(this);
            lastRecentUpdate = DateTime.MinValue;
        }

        private void UpdateRecent()
        {
            // Both stay null until BuildList has run once, so there is nothing to update before
            // that.
            if (recentList == null || recentHeader == null) return;
            recentList.Clear();
            // Only Ready and Error results are listed, newest first. A missing dashboard or list
            // gives an empty list, which hides both the header and the panel.
            var a = ShellSession.GetDashboard()?.RecentReports?
                .Where(x => x.State == ReportResultState.Ready || x.State == ReportResultState.Error)
                .OrderByDescending(x => x.Time)
                .ToList() ?? new List<ReportResult>();
            recentHeader.IsVisible = a.Count > 0;
            recentList.IsVisible = a.Count > 0;

            foreach (var item in a)
            {
                string a2;
                // A result with no caption falls back to the locReport text.
                var cap = !string.IsNullOrEmpty(item.Caption) ? item.Caption : locReport.GetText();
                var a4 = item.Time.ToLocalTime().ToString(nj.쮹쯃()) + nj.쯑쯑() + cap;
                a2 = a4;
                bool b = item.State == ReportResultState.Error;
                // Error entries get a prefix, and the same flag b is passed along with the button.
                if (b) a2 = nj.쯑쯰() + a2;
                global::쯒.쯨.쯒(recentList, a2, i => OpenRecentReport(item), false, b);
            }
        }

        private async Task OpenRecentReport(ReportResult c)
        {
            try
            {
                // Results that are neither Error nor Ready are ignored.
                if (c.State == ReportResultState.Error)
                {
                    await uiDialog_Error.Show(new Exception(c.ErrorMessage));
                    return;
                }

                if (c.State == ReportResultState.Ready) OpenReportFile(c);
            }
            catch (Exception ex)
            {
                await uiDialog_Error.Show(ex);
            }
        }

        public override void Animate(uiAnimationContext ac)
        {
            base.Animate(ac);
            // The recent list is rebuilt only when the stamp from ShellSession.GetStatusTime() changes, not on every
            // animation frame.
            if (ShellSession.GetStatusTime() != lastRecentUpdate)
            {
                lastRecentUpdate = ShellSession.GetStatusTime();
                UpdateRecent();
            }
        }

        protected override void ApplyLanguage()
        {
            // The title is always refreshed. The report list is reloaded only after Initialize has
            // done the first load.
            base.SetTitle((string)screen_reportsList.locTitle);
            if (!initialized) return;
            LoadReports();
        }

        private async Task RunReport(ReportInfo c)
        {
            try
            {
                // Reports registered in rep_Factory are handled on the client through GetShell() and
                // never go to the server.
                if (rep_Factory.Contains(c.ID))
                {
                    await GetShell().OpenReport(c);
                    return;
                }

                // The parameters are copied into new ReportParam objects, so the dialog edits the
                // copies and not c.Parameters. Null Parameters gives an empty list.
                var c2 = new List<ReportParam>(c.Parameters?.Select(x => new ReportParam()
                {
                    Name = x.Name,
                    ParseType = x.ParseType,
                    Description = x.Description,
                    Value = x.Value
                }) ?? new List<ReportParam>());

                // The dialog appears only when there are parameters. A false answer cancels before
                // any build request is sent.
                if (c2.Count > 0 && !await global::tagm.uiDialog_ReportParams.Show(c.Name, c2)) return;

                var req = new API_ReportBuild_Request
                {
                    Token = GetAccessToken(),
                    ReportID = c.ID,
                    Params = c2
                };
                await GetApi().ReportBuild(req);
                GetShell()?.RefreshFastFor(60);

                uiWaitState_ths state = new uiWaitState_ths { State = locSending.GetText() };
                // The wait task starts before the dialog opens. The dialog gets both the task and
                // the shared state object, whose State text WaitForReport changes as the build
                // moves on. Matching is done on req.RequestID.
                var t = WaitForReport(req.RequestID, 60, state);
                await uiDialog_Wait.Show(this, t, locWaitCaption.GetText(null, new List<bbLocParam> { bbLocParam.Text(c.Name) }), state);
            }
            catch (Exception ex)
            {
                await uiDialog_Error.Show(ex);
            }
        }

        private async Task WaitForReport(string c, int g, uiWaitState_ths i)
        {
            // The deadline is in UTC. With g = 60 the loop makes at most about 60 checks, one
            // second apart.
            var c2 = DateTime.UtcNow.AddSeconds(g);
            while (DateTime.UtcNow < c2)
            {
                var a = ShellSession.GetDashboard()?.RecentReports;
                if (a != null)
                    foreach (var item in a)
                    {
                        if (item.RequestID != c) continue;
                        // While the build is Loading, the code breaks out to wait another second.
                        // Any state other than Loading and Error is treated as finished.
                        if (item.State == ReportResultState.Loading)
                        {
                            i.State = screen_reportsList.locBuilding.GetText();
                            break;
                        }

                        // This exception, like the timeout below, ends the task that the wait
                        // dialog is watching.
                        if (item.State == ReportResultState.Error) throw new Exception(item.ErrorMessage);
                        i.State = locReady.GetText();
                        OpenReportFile(item);
                        return;
                    }

                await Task.Delay(1000);
            }

            throw new Exception(screen_reportsList.locTimeout.GetText());
        }

        private void OpenReportFile(ReportResult c)
        {
            // A download link takes precedence over any local file.
            if (!string.IsNullOrEmpty(c.DownloadLink))
            {
                bbApp.Media.OpenLink(c.DownloadLink);
                return;
            }

            // In a browser build, no local file is opened.
            if (OperatingSystem.IsBrowser()) return;

            // If there is no file name or the file is missing, nothing opens.
            if (string.IsNullOrEmpty(c.FullFileName) || !File.Exists(c.FullFileName)) return;
            string b;
            if (c.FileType == ReportFileType.Excel) b = nj.쯑쯏();
            else b = nj.쯑쮺();
            var name = Path.GetFileNameWithoutExtension(c.FullFileName);
            // The temporary copy keeps the original base name with an extension chosen by
            // FileType. The overwrite flag makes a repeated open replace the earlier copy.
            var baseFile = Path.Combine(Path.GetTempPath(), name + b);
            File.Copy(c.FullFileName, baseFile, true);
            bbApp.Media.OpenLink(baseFile);
        }
    }
}
