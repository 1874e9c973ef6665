/*
 * Shows one driver's evaluation messages in two panes: a left sidebar of filter checkboxes, and a
 * right content area with a summary line above message cards. SetDriver stores the driver and
 * starts RefreshContent. RefreshContent loads the evaluation through the API, keeps only standard
 * messages with the newest first, applies any one-time class filter, and then rebuilds both panes.
 * Filter state lives in exclusion sets and a date interval shared with the other partial files.
 * Each filter change redraws through LoadSidebar and then LoadContent, without another API call.
 * The page's command-button hook redraws from the messages already held, while u_load reloads them
 * from the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using a;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.API.Localization;
using lornerex.NorvaBex.App;
using lornerex.NorvaBex.Reports;


namespace lornerex.NorvaBex.App
{
    internal partial class view_setup_driver_detail : uiView
    {
        private const string SidebarWidth = "38x";
        /// <summary>
        /// Localized texts are built once per type and shared by all instances. GetText is read at
        /// draw time, and some texts take parameters, such as the driver title or message counts.
        /// </summary>
        private static readonly bbLoc loc_view_setup_driver_detail = new bbLoc(nj.쯸쯔(), nj.쮯쯈(), bbLocalizationPriority.DEFAULT, nj.쮨쯒());
        private static readonly bbLoc loc_view_setup_driver_detail_2 = new bbLoc(nj.쮨쯚(), nj.쮨쮉(), bbLocalizationPriority.DEFAULT, nj.쮨쯪());
        private static readonly bbLoc loc_EvaluationSummary = new bbLoc(nj.쮨쮜(), nj.쮨쯛(), bbLocalizationPriority.DEFAULT, nj.쮨찀());
        private static readonly bbLoc loc_EvaluationMessages = new bbLoc(nj.쮨쮹(), nj.쮨쮩(), bbLocalizationPriority.DEFAULT, nj.쮨쮢());
        private static readonly bbLoc loc_EvaluationNoProblems = new bbLoc(nj.쮨쯣(), nj.쮨쯦(), bbLocalizationPriority.DEFAULT, nj.쮨쯬());
        private static readonly bbLoc loc_ShowCheckedMessages = new bbLoc(nj.쮨쮲(), nj.쮨쮝(), bbLocalizationPriority.DEFAULT, nj.쮨쯶());
        private static readonly bbLoc loc_Loading = new bbLoc(nj.쮨쮯(), nj.쮨쮮(), bbLocalizationPriority.DEFAULT, nj.쮨쯸());
        private static readonly bbLoc loc_SidebarLaw = new bbLoc(nj.쮨쮨(), nj.쯶쮐(), bbLocalizationPriority.DEFAULT, nj.쮨쮫());
        private static readonly bbLoc loc_SidebarClass = new bbLoc(nj.쮨쯼(), nj.쮨쯻(), bbLocalizationPriority.DEFAULT, nj.쮨쯑());
        private static readonly bbLoc loc_SidebarSeverity = new bbLoc(nj.쮨쯰(), nj.쯶쯤(), bbLocalizationPriority.DEFAULT, nj.쮨쮺());
        private static readonly bbLoc loc_SidebarOther = new bbLoc(nj.쮨쯏(), nj.쮨쮗(), bbLocalizationPriority.DEFAULT, nj.쮨쯞());
        private static readonly bbLoc loc_LawEmpty = new bbLoc(nj.쮨쮄(), nj.쯶쯐(), bbLocalizationPriority.DEFAULT, nj.쮨쯫());
        private static readonly bbLoc loc_FilterDateRange = new bbLoc(nj.쮨쮣(), nj.쮨쯎(), bbLocalizationPriority.DEFAULT, nj.쮨쮻());
        private static readonly bbLoc loc_CheckAll = new bbLoc(nj.쮨쯀(), nj.쮨쮅(), bbLocalizationPriority.DEFAULT, nj.쮨쯟());
        private static readonly bbLoc loc_NothingToCheck = new bbLoc(nj.쮨쯕(), nj.쮨쯨(), bbLocalizationPriority.DEFAULT, nj.쮨쮍());
        /// <summary>
        /// Left pane holding the sidebar groups; each LoadSidebar clears it and fills it again.
        /// </summary>
        private uiObject view_sidebar;
        /// <summary>
        /// Right pane holding the summary and the message cards; each LoadContent clears it and
        /// fills it again.
        /// </summary>
        private uiObject view_content;
        /// <summary>
        /// Null until SetDriver is called; while it is null, RefreshContent, message state changes,
        /// document creation and opening a message day all return without doing anything.
        /// </summary>
        private string driverIdentity;
        private string driverTitle = nj.쮲();
        /// <summary>
        /// One-time initial class filter from SetDriver; ResetFilters turns it into hidden classes
        /// after a successful load and then sets it back to None.
        /// </summary>
        private DriverDetailFilter filter;
        /// <summary>
        /// Standard-type evaluation messages of the loaded driver, newest first; every filter,
        /// count and card reads from this list.
        /// </summary>
        private List<Message> messages = new();
        /// <summary>
        /// Set after a document is saved so that the next DriverLoad asks for reevaluation; it is
        /// cleared only when a load succeeds.
        /// </summary>
        private bool forceReevaluation;
        /// <summary>
        /// Driver from the last successful load, null before that; document confirmation and
        /// printing use it.
        /// </summary>
        private Driver driver;
        /// <summary>
        /// Each of the three sets holds excluded values, so empty sets show everything, and a
        /// sidebar checkbox is ticked when its value is absent from its set.
        /// </summary>
        private readonly HashSet<string> selectedLaws = new();
        private readonly HashSet<MessageClass> selectedClasses = new();
        private readonly HashSet<MessageSeverity> selectedSeverities = new();
        /// <summary>
        /// When false, checked messages are left out of the content list; the sidebar's last group
        /// still reports how many there are.
        /// </summary>
        private bool showCheckedMessages;
        /// <summary>
        /// Null means no date limit; UpdateTitle treats the bounds as UTC, and FilterPassesDate
        /// compares them directly with message times.
        /// </summary>
        private (DateTime DateFrom, DateTime DateTo)? messageDateInterval;

        /// <summary>
        /// Sets the generic title first; the driver-specific title appears only after SetDriver.
        /// </summary>
        public view_setup_driver_detail(string name = null, uiStyle style = null) : base(name, style)
        {
            Title(lornerex.NorvaBex.App.view_setup_driver_detail.loc_view_setup_driver_detail);
            InitializeLayout();
        }

        /// <summary>
        /// The sidebar docks left with its own vertical scroll and the content fills the rest, so
        /// the view itself does not scroll. Both panes are created once, and only their children
        /// are replaced later.
        /// </summary>
        private void InitializeLayout()
        {
            Setup.ScrollingV(false).Padding(0);

            view_sidebar = Add<uiObject>(c => c.Setup
                .Layout_Dock_Left()
                .Width(nj.쯛쯐())
                .Height_Fit()
                .Padding(nj.쮄쯪())
                .ScrollingV(true));

            view_content = Add<uiObject>(c => c.Setup
                .Layout_Dock_Fill()
                .Padding(nj.쯚쮷())
                .Spacing(nj.쮜쯎())
                .ScrollingV(true));
        }

        /// <summary>
        /// Clears the message list and the loaded driver before reloading, so the previous driver's
        /// data is not drawn during the load or after a failed one. Law, severity and date
        /// selections are not cleared here.
        /// </summary>
        public void SetDriver(string driverIdentity, string driverTitle, DriverDetailFilter filter = DriverDetailFilter.None)
        {
            this.driverIdentity = driverIdentity;
            this.driverTitle = driverTitle;
            this.filter = filter;
            messages = new();
            driver = null;
            UpdateTitle();
            RefreshContent();
        }

        /// <summary>
        /// Example: with CalendarProblems, every class present except DriverCalendarProblematic
        /// goes into the hidden set, so only calendar problems show. With any other non-None
        /// filter, only the calendar class is hidden. Returning early on None keeps the user's
        /// class choices across later reloads.
        /// </summary>
        private void ResetFilters()
        {
            if (filter == DriverDetailFilter.None)
            {
                return;
            }
            selectedClasses.Clear();
            foreach (MessageClass mc in messages.Select(m => m.Class).Distinct())
            {
                bool isCalendar = mc == MessageClass.DriverCalendarProblematic;
                // The test is true exactly when the class must be hidden: a non-calendar class
                // under the calendar filter, or the calendar class under any other filter.
                if ((filter == DriverDetailFilter.CalendarProblems) != isCalendar)
                {
                    selectedClasses.Add(mc);
                }
            }
            filter = DriverDetailFilter.None;
        }

        /// <summary>
        /// Builds the title in two steps: it sets the driver text, then reads it back through
        /// Title() and appends the date range when one is set.
        /// </summary>
        private void UpdateTitle()
        {
            Title(string.IsNullOrEmpty(driverTitle)
                ? lornerex.NorvaBex.App.view_setup_driver_detail.loc_view_setup_driver_detail.GetText()
                : lornerex.NorvaBex.App.view_setup_driver_detail.loc_view_setup_driver_detail_2.GetText(null, new List<bbLocParam> { bbLocParam.Text(driverTitle) }));

            if (messageDateInterval is { } interval)
            {
                TimeZoneInfo tz = bbApp.Loc.TimeZone;
                // The stored bounds are UTC; SpecifyKind marks them as such so that
                // ConvertTimeFromUtc accepts them before the conversion to the app time zone.
                DateTime localFrom = TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(interval.DateFrom, DateTimeKind.Utc), tz);
                DateTime localTo = TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(interval.DateTo, DateTimeKind.Utc), tz);
                // Inclusive display: míříme picker na den, kdy událost skončila.
                DateTime displayTo = localTo.TimeOfDay == TimeSpan.Zero ? localTo.AddDays(-1) : localTo;
                // Example: an end at local 00:00 shows the day before as the last day, while an
                // end at 14:30 shows its own day.
                string pm = Title();
                Title(pm + nj.쯶쯰() + localFrom.ToString(nj.쯦쯪()) + nj.쮉쮜() + displayTo.ToString(nj.쯦쯪()));
            }

            // Copies the composed text to the hosting page, if any, so that the page header
            // matches.
            Page()?.Title(Title());
        }

        /// <summary>
        /// Loading fetches from the server, while u_page_command_buttons only redraws from data
        /// already held.
        /// </summary>
        public override void u_load()
        {
            RefreshContent();
        }

        protected override void u_page_command_buttons()
        {
            UpdateTitle();
            LoadSidebar();
            LoadContent();
        }

        /// <summary>
        /// Both handlers start their async work without awaiting it, so the button callback returns
        /// at once.
        /// </summary>
        public override void u_page_buttons(uiObject obj)
        {
            Page()?.u_button_bar_add(lornerex.NorvaBex.App.view_setup_driver_detail.loc_FilterDateRange, u_button_date_range, null);
            Page()?.u_button_bar_add(lornerex.NorvaBex.App.view_setup_driver_detail.loc_CheckAll, u_button_check_all, null);
        }

        #region Button handlers

        private void u_button_date_range(uiButton btn)
        {
            SelectDateRangeAsync();
        }

        private void u_button_check_all(uiButton btn)
        {
            CheckAllAsync();
        }

        #endregion

        /// <summary>
        /// Declared async void so that SetDriver and u_load can start it; it exits silently without
        /// a driver identity or an API client. The wait dialog is accepted in finally whether the
        /// load succeeds or fails.
        /// </summary>
        private async void RefreshContent()
        {
            if (driverIdentity is null || GetApiClient() is null)
            {
                return;
            }

            bbAppProgress_ths progress = new bbAppProgress_ths(nj.쮄쯛(), null);
            uiDialog_Wait dlg = uiDialog_Wait.Show(this, progress, lornerex.NorvaBex.App.view_setup_driver_detail.loc_Loading.GetText(), false);

            try
            {
                try
                {
                    // Requests only the evaluation, not documents or data, and passes the pending
                    // reevaluation flag.
                    API_DriverLoad_Response response = await GetApiClient().DriverLoad(new API_DriverLoad_Request()
                    {
                        Token = GetApiToken(),
                        DriverIdentity = driverIdentity,
                        Documents = false,
                        Data = false,
                        Evaluation = true,
                        ForceReevaluation = forceReevaluation
                    });
                    // Cleared only after the call returns, so a failed load asks for reevaluation
                    // again on the next attempt.
                    forceReevaluation = false;

                    driver = response.Driver;
                    // Flattens the messages of every regulation, keeps the standard type only, and
                    // sorts newest first by end time, falling back to begin time when the end is
                    // unset (MinValue). A missing evaluation gives an empty list.
                    messages = (response.Driver?.Evaluation?.RegulationEvaluations ?? new List<DriverRegulationEvaluation>())
                        .SelectMany(e => e.Messages)
                        .Where(m => m.Type == MessageType.Standard)
                        .OrderByDescending(m => m.TimeEnd != DateTime.MinValue ? m.TimeEnd : m.TimeBegin)
                        .ToList();
                }
                catch (Exception ex)
                {
                    await uiDialog_Error.Show(ex);
                    // A failed load leaves the one-time filter pending for the next successful load.
                    LoadSidebar();
                    LoadContent();
                    return;
                }
            }
            finally
            {
                dlg.DialogResult.Accept();
            }

            // Runs after the new messages are in place, because ResetFilters builds its hidden
            // classes from the classes present in them.
            ResetFilters();
            LoadSidebar();
            LoadContent();
        }

        #region Sidebar

        /// <summary>
        /// Builds cascading groups. Laws come from date-visible messages, classes from those that
        /// also pass the law filter, and severities from those that also pass law and class. Each
        /// count is the number of unchecked messages in that narrower set. Each group lists its
        /// values before applying its own filter, so excluded entries stay listed and can be ticked
        /// again.
        /// </summary>
        private void LoadSidebar()
        {
            view_sidebar.Clear();

            // The date range acts before any checkbox, so values found only outside the range are
            // not listed at all.
            List<Message> visibleMessages = messages.Where(FilterPassesDate).ToList();

            // Codes of length zero sort last (false orders before true); the rest sort by
            // localized name.
            List<string> lawCodes = visibleMessages
                .Select(LawCode)
                .Distinct()
                .OrderBy(code => code.Length == 0)
                .ThenBy(FormatLaw)
                .ToList();

            if (lawCodes.Count > 0)
            {
                uiObject group = AddSidebarGroup(lornerex.NorvaBex.App.view_setup_driver_detail.loc_SidebarLaw.GetText());
                foreach (string lawCode in lawCodes)
                {
                    // Counts only unchecked messages; for example, a law with 5 messages, 2 of
                    // them checked, shows 3.
                    int count = visibleMessages.Count(m => LawCode(m) == lawCode && !IsChecked(m));
                    AddSidebarCheck(
                        group,
                        FormatLaw(lawCode),
                        count,
                        !selectedLaws.Contains(lawCode),
                        val =>
                        {
                            // Ticked means shown, so ticking removes the code from the exclusion
                            // set and unticking adds it.
                            if (val)
                            {
                                selectedLaws.Remove(lawCode);
                            }
                            else
                            {
                                selectedLaws.Add(lawCode);
                            }
                        });
                }
            }

            // A class or severity can stay in its exclusion set while earlier filters keep it out
            // of the list, and it is still filtered out when it is listed again.
            List<Message> byLaw = visibleMessages.Where(FilterPassesLaw).ToList();

            List<MessageClass> classes = byLaw
                .Select(m => m.Class)
                .Distinct()
                .OrderBy(c => MessageLabels.Format(c))
                .ToList();

            if (classes.Count > 0)
            {
                uiObject group = AddSidebarGroup(lornerex.NorvaBex.App.view_setup_driver_detail.loc_SidebarClass.GetText());
                foreach (MessageClass cls in classes)
                {
                    int count = byLaw.Count(m => m.Class == cls && !IsChecked(m));
                    AddSidebarCheck(
                        group,
                        MessageLabels.Format(cls),
                        count,
                        !selectedClasses.Contains(cls),
                        val =>
                        {
                            if (val)
                            {
                                selectedClasses.Remove(cls);
                            }
                            else
                            {
                                selectedClasses.Add(cls);
                            }
                        });
                }
            }

            List<Message> byLawClass = byLaw.Where(FilterPassesClass).ToList();

            // Severities are ordered by their numeric enum value, not by label.
            List<MessageSeverity> severities = byLawClass
                .Select(m => m.Severity)
                .Distinct()
                .OrderBy(s => (int)s)
                .ToList();

            if (severities.Count > 0)
            {
                uiObject group = AddSidebarGroup(lornerex.NorvaBex.App.view_setup_driver_detail.loc_SidebarSeverity.GetText());
                foreach (MessageSeverity sev in severities)
                {
                    int count = byLawClass.Count(m => m.Severity == sev && !IsChecked(m));
                    AddSidebarCheck(
                        group,
                        MessageLabels.Format(sev),
                        count,
                        !selectedSeverities.Contains(sev),
                        val =>
                        {
                            if (val)
                            {
                                selectedSeverities.Remove(sev);
                            }
                            else
                            {
                                selectedSeverities.Add(sev);
                            }
                        });
                }
            }

            {
                // This group is always added, even with no messages. Its count covers checked
                // messages that pass the date, law, class and severity filters, and ticking its
                // box shows checked messages in the content.
                uiObject group = AddSidebarGroup(lornerex.NorvaBex.App.view_setup_driver_detail.loc_SidebarOther.GetText());
                int count = byLawClass.Count(CountsAsChecked);
                AddSidebarCheck(
                    group,
                    lornerex.NorvaBex.App.view_setup_driver_detail.loc_ShowCheckedMessages.GetText(),
                    count,
                    showCheckedMessages,
                    SetShowCheckedMessages);
                view_sidebar.Invalidate_Layout();
            }
        }

        /// <summary>
        /// Adds a header row, a bold title with a line filling the remaining width, and returns a
        /// separate empty container below it that receives the group's checkboxes.
        /// </summary>
        private uiObject AddSidebarGroup(string title)
        {
            view_sidebar.Add<uiObject>(c =>
            {
                c.Setup
                    .Layout_Dock_Top()
                    .Width_Fit()
                    .Height_Content()
                    .Margin(nj.쮢쮈());
                c.Add<uiText>(t => t.Setup
                    .Layout_Dock_Left()
                    .Width_Content()
                    .Height_Content()
                    .FontBold()
                    .Text(title)
                    .ColorForeground(ViewStyles.ColorGroupTitle));
                c.Add<uiLine>(l => l.Setup
                    .Layout_Dock_Fill()
                    .Margin(nj.쮄쮜()));
            });
            return view_sidebar.Add<uiObject>(c => c.Setup
                .Layout_Dock_Top()
                .Width_Fit()
                .Height_Content());
        }

        /// <summary>
        /// The caption appends the count to the text. A change stores the new state through
        /// setState and then rebuilds both panes.
        /// </summary>
        private void AddSidebarCheck(uiObject group, string text, int count, bool isChecked, Action<bool> setState)
        {
            group.Add<uiCheckText>(c => c.Setup
                .Layout_Dock_Top()
                .Width_Fit()
                .Padding(nj.쮢쮤())
                .Rounding(0)
                .Caption(text + nj.찀쯹() + count + nj.쯊())
                .Checked(isChecked)
                .OnChanged(chk =>
                {
                    setState(chk.IsChecked);
                    // The sidebar is rebuilt too, because toggling one value changes the lists and
                    // counts in the later groups.
                    LoadSidebar();
                    LoadContent();
                }));
        }

        /// <summary>
        /// Only stores the flag; the redraw comes from the change handler in AddSidebarCheck.
        /// </summary>
        private void SetShowCheckedMessages(bool value)
        {
            showCheckedMessages = value;
        }

        #endregion

    }
}
