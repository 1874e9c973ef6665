/*
 * Hosts the main window: a sidebar with menu and action buttons, a header with a back button and
 * title, and a content area that shows one MainShellPage at a time. All navigation goes through
 * ShowPage, which swaps the content, lets the page rebuild the action buttons, and keeps a stack
 * of earlier pages. Menu entries clear that stack, drill-down methods push onto it, and the back
 * button or a right-click pops it. Each Animate frame, once a session API and token exist, may
 * start LoadDashboardAsync, which merges the returned sections into the session dashboard and
 * stamps their times. The busy state taken from that status switches polling between one-second
 * and ten-second intervals.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.Reports;
using 쯒;

namespace ShellCore {
	internal class MainShell: uiObject {
		/// <summary>
		/// MenuPanel and ActionPanel are assigned inside BuildMenuArea while the sidebar is built.
		/// ActionPanel is cleared and refilled for the incoming page on every ShowPage.
		/// </summary>
		public uiObject MenuPanel { get; private set; }
		public uiObject ActionPanel { get; private set; }
		public uiObject ContentPanel { get; private set; }
		public uiObject HeaderPanel { get; private set; }
		private static readonly bbLoc titleDefault = new(a.nj.쯛쮭(), a.nj.쯛쮱(), bbLocalizationPriority.Medium, a.nj.쯛쮕());
		private static readonly bbLoc menuHome = new(a.nj.쯛쯭(), a.nj.쯛쯃(), bbLocalizationPriority.Medium, a.nj.쯛쯝());
		private static readonly bbLoc menuDrivers = new(a.nj.쯛쮟(), a.nj.쯛쯡(), bbLocalizationPriority.Medium, a.nj.쯛쯴());
		private static readonly bbLoc menuVehicles = new(a.nj.쯛쮞(), a.nj.쯛쮴(), bbLocalizationPriority.Medium, a.nj.쯛쯁());
		private static readonly bbLoc menuMessages = new(a.nj.쯛쯷(), a.nj.쯛쯜(), bbLocalizationPriority.Medium, a.nj.쯛쯂());
		private static readonly bbLoc menuAnalytics = new(a.nj.쯛쯺(), a.nj.쯛쮵(), bbLocalizationPriority.Medium, a.nj.쯛쮸());
		private static readonly bbLoc menuSettings = new(a.nj.쯛쮾(), a.nj.쯛쮔(), bbLocalizationPriority.Medium, a.nj.쯛쯆());
		private static readonly SkiaSharp.SKColor defaultTextColor = SkiaSharp.SKColors.White;
		private static readonly SkiaSharp.SKColor headerBackColor = SkiaSharp.SKColors.White;
		private static readonly SkiaSharp.SKColor backgroundColor = uiTheme.Default.ParseColor(a.nj.쯛쯇());
		private static readonly SkiaSharp.SKColor licenseWarningColor = uiTheme.Default.ParseColor(a.nj.쯛쯢());
		private uiText titleText;
		private uiButton backButton;
		private const int SlowRefreshSeconds = 10;
		private const int FastRefreshSeconds = 1;
		private bool busy;
		/// <summary>
		/// MinValue means no fast-polling window is active until RefreshFastFor sets one.
		/// </summary>
		private DateTime fastRefreshUntil = DateTime.MinValue;
		/// <summary>
		/// Starting at MinValue makes the first eligible Animate frame load the dashboard at once.
		/// </summary>
		private DateTime lastRefresh = DateTime.MinValue;
		private bool refreshing;
		private MainShellPage currentPage;
		private DateTime lastStatusTime = DateTime.MinValue;
		/// <summary>
		/// Holds pages left through ShowPage with pushHistory set. clearHistory empties it, and
		/// GoBack and PopPage take pages from the top.
		/// </summary>
		private Stack<MainShellPage> history = new();
		private uiButton licenseButton;
		/// <summary>
		/// Root and list pages are built once and reused, so state set on them (a message filter, a
		/// vehicle sort, loaded ids) lasts across visits. Detail pages are instead created anew in
		/// their Show methods.
		/// </summary>
		private global::ShellPages.HomePage homePage = new(null, null);
		private lornerex.NorvaBex.App.CustomUICommands.VehicleStatus vehiclesPage = new(null, null);
		private global::ShellPages.ImportPage driversPage = new(null, null);
		private global::ShellPages.SettingsPage settingsPage = new(null, null);
		private global::ShellPages.쮽 auxiliaryPage = new(null, null);
		private global::ShellPages.쮊 secondAuxiliaryPage = new(null, null);
		private global::ShellPages.DriversPage driverListPage = new(null, null);
		private global::ShellPages.DashboardMessagesPage messagesPage = new(null, null);
		private global::ShellPages.screen_reportsList analyticsPage = new(null, null);
		private global::ShellPages.쯉 extraRootPage = new(null, null);
		private global::ShellPages.GpsPositionsPage activityPage = new(null, null);
		private global::ShellPages.DriverCardDownloadsPage driverActivityPage = new(null, null);
		private global::ShellPages.DriverFileListPage fileListPage = new(null, null);
		private global::ShellPages.DownloadFilePage downloadFilePage = new(null, null);
		private global::ShellPages.VehicleFileListPage secondFileListPage = new(null, null);
		private global::ShellPages.ImportSourcePage singleItemPage = new(null, null);
		private global::ShellPages.VersionPage licensePage = new(null, null);

		/// <summary>
		/// BuildLayout runs here, so the panels and header controls exist before Initialize or any
		/// ShowPage call.
		/// </summary>
		public MainShell(string c = null, uiStyle g = null): base(c, g) {
			BuildLayout();
		}

		public override void Initialize() {
			base.Initialize();
			// The services get a data folder and a temp folder nested inside it, and they are
			// started before the home page is shown.
			var path = System.IO.Path.Combine(lornerex.App.bbApp.AppInfo.DataPath, a.nj.쯛쯋());
			var tempPath = System.IO.Path.Combine(lornerex.App.bbApp.AppInfo.DataPath, a.nj.쯛쯋(), a.nj.쯚쮔());
			lornerex.NorvaBex.Core.Services.bbgServices.Current.Start(path, tempPath);
			// currentPage is still null here, so no OnLeave runs. History is empty and the page is
			// home, so the back button stays hidden.
			ShowPage(homePage, false, false);
		}


		private void BuildLayout() {
			Setup.Layout_Margin_Stretch().ColorBackground(backgroundColor);
			// The sidebar must be added first: BuildSidebar assigns MenuPanel through
			// BuildMenuArea, and the AddMenuButton calls below use MenuPanel.
			Add<uiObject>(BuildSidebar);
			HeaderPanel = Add<uiObject>(BuildHeader);
			ContentPanel = Add<uiObject>(c => c.Setup.Layout_Dock_Fill().Size_Fit().ColorBackground(backgroundColor));
			// Each menu handler shows its page with clearHistory set, which makes these the root
			// pages of navigation.
			AddMenuButton(menuHome, OnHomeClick, ShellImages.쮜);
			AddMenuButton(menuDrivers, OnDriversClick, ShellImages.쯛);
			AddMenuButton(menuVehicles, OnVehiclesClick, ShellImages.찀);
			AddMenuButton(menuMessages, OnMessagesClick, ShellImages.쮹);
			AddMenuButton(menuAnalytics, OnAnalyticsClick, ShellImages.쮲);
			AddMenuButton(menuSettings, OnSettingsClick, ShellImages.쮢);
		}

		public override void Animate(uiAnimationContext ac) {
			base.Animate(ac);
			// While busy or inside the window set by RefreshFastFor(int), the dashboard is polled every second,
			// otherwise every ten seconds; the literals repeat FastRefreshSeconds and
			// SlowRefreshSeconds, so a change to one must be made to both.
			var sec = busy || DateTime.UtcNow < fastRefreshUntil ? 1 : 10;
			// Polling starts only once both ShellSession.GetApi() and ShellSession.GetAccessToken() are non-null, and never overlaps a
			// request still in flight, since refreshing stays true until LoadDashboardAsync
			// finishes.
			if (global::ShellCore.ShellSession.GetApi() != null && global::ShellCore.ShellSession.GetAccessToken() != null && !refreshing) {
				TimeSpan ts = DateTime.UtcNow - lastRefresh;
				if (ts.TotalSeconds >= sec) {
					// lastRefresh is stamped before the request starts, so the interval counts
					// from the start of each attempt. A failed attempt is retried only after a
					// full interval.
					lastRefresh = DateTime.UtcNow;
					// This call is not awaited. LoadDashboardAsync sets refreshing before its
					// first await, so the flag is already true when this frame returns and later
					// frames skip polling.
					LoadDashboardAsync();
				}
			}
			// The busy flag is recomputed only when the status timestamp from ShellSession.GetStatusTime() moves, not on
			// every frame.
			if (lastStatusTime != global::ShellCore.ShellSession.GetStatusTime()) {
				lastStatusTime = global::ShellCore.ShellSession.GetStatusTime();
				UpdateBusyState();
			}
		}

		private void UpdateBusyState() {
			// For example, a status with FilesToLoad = 3 and all other counters zero and flags
			// false sets busy, which gives one-second polling.
			var status = global::ShellCore.ShellSession.GetDashboard()?.Status;
			// With no dashboard or no status, busy keeps its previous value.
			if (status != null)
				busy = status.UpdateInProgress || status.PreparingFiles || status.FilesToLoad > 0 ||
					  status.DriversToEvaluate > 0 || status.ReportsToBuild > 0;
		}

		/// <summary>
		/// With clearHistory set, history is cleared and pushHistory is ignored; with pushHistory set, the outgoing page is pushed
		/// so it can be returned to; with neither, history is left as it is.
		/// </summary>
		public void ShowPage(MainShellPage page, bool pushHistory = false, bool clearHistory = false) {
			if (clearHistory)
				history.Clear();
			else if (pushHistory && currentPage != null)
				history.Push(currentPage);
			// OnLeave runs only when the page changes. Showing the current page again still
			// rebuilds its content, title and actions.
			if (currentPage != null && currentPage != page)
				currentPage.OnLeave();
			currentPage = page;
			// The shell is attached before the page is asked for its title and action buttons.
			page.SetShell(this);
			ContentPanel.Clear();
			ContentPanel.Add(page);
			SetTitleText(page.GetTitle());
			ActionPanel.Clear();
			page.AddActionButtons(ActionPanel);
			if (backButton != null) {
				// Opening Home from the menu clears history and hides the button. ShowImport from
				// Home pushes Home (count 1), so the button shows. The Drivers menu clears
				// history, but the button still shows because that page is not Home, and back
				// leads Home.
				backButton.IsVisible = history.Count > 0 || currentPage != homePage;
				backButton.Invalidate_Layout();
			}
		}

		private async Task LoadDashboardAsync() {
			try {
				refreshing = true;
				var response = await global::ShellCore.ShellSession.GetApi().DashBoardLoad(new lornerex.NorvaBex.API.Interface.API_DashBoardLoad_Request() {
					Token = global::ShellCore.ShellSession.GetAccessToken()
				});
				// Only sections present in the response replace those in the session dashboard.
				// Sections that are null keep their earlier values.
				var d = response.Dashboard;
				if (d != null) {
					bool changed = false;
					// The session's dashboard object is updated in place rather than replaced.
					var cd = global::ShellCore.ShellSession.GetDashboard();
					var t = DateTime.UtcNow;
					if (d.Status != null) {
						cd.Status = d.Status;
						// Moving the status time is what makes Animate recompute busy on its next
						// frame.
						global::ShellCore.ShellSession.SetStatusTime(t);
						changed = true;

					}
					if (d.License != null) {
						// License is replaced without a timestamp and without setting changed.
						cd.License = d.License;
					}
					if (d.Company != null) {
						cd.Company = d.Company;
						global::ShellCore.ShellSession.SetCompanyTime(t);
						changed = true;
					}
					if (d.Messages != null) {
						cd.Messages = d.Messages;
						global::ShellCore.ShellSession.SetMessagesTime(t);
						changed = true;
					}
					if (d.Drivers != null) {
						cd.Drivers = d.Drivers;
						global::ShellCore.ShellSession.SetDriversTime(t);
						changed = true;
					}
					if (d.Vehicles != null) {
						cd.Vehicles = d.Vehicles;
						global::ShellCore.ShellSession.SetVehiclesTime(t);
						changed = true;
					}
					if (d.RecentReports != null) {
						// RecentReports sets changed but has no timestamp of its own, so only the
						// dashboard time reflects it.
						cd.RecentReports = d.RecentReports;
						changed = true;
					}
					// All stamps in one response share t. A response carrying only License leaves
					// the dashboard time untouched. One with Status and Drivers sets the status,
					// drivers and dashboard times to the same t.
					if (changed)
						global::ShellCore.ShellSession.SetDashboardTime(t);
				}
			} catch {
			} finally {
				// Any exception ends the attempt quietly. Clearing the flag here lets Animate poll
				// again after the interval.
				refreshing = false;
			}
		}

		public void RefreshFastFor(int c = 30) {
			// RefreshFastFor() gives 30 seconds of one-second polling. A later call replaces the
			// window, so it can also shorten it.
			fastRefreshUntil = DateTime.UtcNow.AddSeconds(c);
		}

		public void RefreshNow() {
			// This does not load anything itself. The elapsed time from MinValue exceeds any
			// interval, so the next Animate frame loads if the API, token and refreshing checks
			// allow it.
			lastRefresh = DateTime.MinValue;
		}

		/// <summary>
		/// The popped page is prepared and then shown without a push, so the page being left is
		/// dropped and cannot be returned to.
		/// </summary>
		public void PopPage() {
			if (history.Count > 0) {
				var c = history.Pop();
				c.PrepareToShow();
				ShowPage(c, false, false);
			}
		}

		public void SetTitleText(string c) {
			// titleText is created in BuildHeader, so this depends on the constructor having run.
			titleText.Setup.Text(c);
		}

		public void UpdateTitle(MainShellPage c) {
			// A page that is not current cannot change the header title.
			if (c == currentPage)
				SetTitleText(c.GetTitle());
		}

		public void SetUser(string c) {
			global::ShellCore.ShellSession.SetUser(c);
		}

		private void GoBack() {
			// History comes first. With an empty history the shell falls back to Home and clears
			// history. On Home with an empty history, nothing happens.
			if (history.Count > 0) {
				PopPage();
				return;
			}
			if (currentPage != homePage)
				ShowPage(homePage, false, true);
		}

		public override void Click(uiEvent_Click evt, ref bool handled) {
			// A right mouse click that reaches the shell acts as back and is marked handled. Other
			// clicks go to the base handler.
			if (evt.Source == uiTouchSource.Mouse_Right) {
				GoBack();
				handled = true;
				return;
			}
			base.Click(evt, ref handled);
		}

		private void OnHomeClick(uiButton c) {
			ShowPage(homePage, false, true);
		}

		private void OnDriversClick(uiButton c) {
			ShowPage(driversPage, false, true);
		}

		private void OnVehiclesClick(uiButton c) {
			ShowPage(vehiclesPage, false, true);
		}

		private void OnMessagesClick(uiButton c) {
			ShowPage(messagesPage, false, true);
		}

		private void OnAnalyticsClick(uiButton c) {
			ShowPage(analyticsPage, false, true);
		}

		private void OnAuxiliaryClick(uiButton c) {
			// This leaves history as it is without pushing, unlike the menu handlers, which clear
			// it.
			ShowPage(auxiliaryPage, false, false);
		}

		private void OnSettingsClick(uiButton c) {
			ShowPage(settingsPage, false, true);
		}

		private void OnSecondAuxiliaryClick(uiButton c) {
			ShowPage(secondAuxiliaryPage, false, true);
		}

		private void BuildSidebar(uiObject c) {
			c
				.Setup.Layout_Dock_Left()
				.Width(a.nj.쯛쯐(), null, null)
				.ColorBackground(쯨.SidebarBack);
			// The gradient fill is set in addition to the background colour given through Setup.
			c.Fill = new uiFillLinearGradient(쯨.SidebarGradientStart, 쯨.SidebarGradientEnd, default(uiGradientDirection));
			c.Add<uiObject>(logo => {
				logo.Setup.Layout_Dock_Top().Width_Fit().Height_Content().Padding(a.nj.쯚쯘());
				logo.Add<uiImage>(img => img.Setup.Layout_Dock_Top(uiAlign.Center).Width_Fit().Height(a.nj.찀쮘(), null, null).Bitmap(ShellImages.쯚).Mode(uiImageSizeMode.Fit));
			});
			// licenseButton is assigned before 쮢() runs, because 쮢 returns early while the button
			// is null.
			licenseButton = c.Add<uiButton>(a.nj.쮜쮱(), SetupLicenseButton);
			쮢();
			c.Add<uiObject>(BuildMenuArea);
		}


		public void 쮢() {
			if (licenseButton == null)
				return;
			// This can be called again at any time to refresh the caption and colour after the
			// version or update state changes.
			licenseButton.Setup.Caption(UpdateManager.GetVersionText());
			// The warning colour is used when ShellSession.IsUpdateAvailable() is true, otherwise the normal sidebar colour.
			licenseButton.ColorNormalFore = (global::ShellCore.ShellSession.IsUpdateAvailable() ? licenseWarningColor : 쯨.SidebarText);
		}

		private void SetupLicenseButton(uiButton c) {
			c
				.Setup.Layout_Dock_Bottom()
				.Margin(a.nj.쯛쮂())
				.FontSize(a.nj.쯛쮙())
				.IsFocusable(false)
				.OnClick(OnLicenseClick);
		}

		private void OnLicenseClick(uiButton c) {
			ShowVersionPage();
		}

		private void BuildMenuArea(uiObject c) {
			c
				.Setup.Layout_Dock_Fill()
				.Padding(a.nj.쯚쮷())
				.ScrollingV(true);
			// MenuPanel, a separator line and ActionPanel are each docked top inside the
			// vertically scrolling area.
			MenuPanel = c.Add<uiObject>(m => m.Setup.Layout_Dock_Top().Width_Fit().Height_Content());
			c.Add<uiLine>(l => l.Setup.Layout_Dock_Top());
			ActionPanel = c.Add<uiObject>(m => m.Setup.Layout_Dock_Top().Width_Fit().Height_Content());
		}

		private void BuildHeader(uiObject c) {
			c
				.Setup.Layout_Dock_Top()
				.Width_Fit()
				.Height(a.nj.쯛쯱(), null, null)
				.ColorBackground(headerBackColor)
				.Padding(a.nj.쯚쯳());
			// The back button starts hidden (see SetupBackButton), and ShowPage sets its
			// visibility.
			backButton = c.Add<uiButton>(SetupBackButton);
			titleText = c.Add<uiText>(t => t.Setup.Layout_Dock_Left().Width_Content().Text(titleDefault).FontSize(a.nj.쯞쮃()).FontBold().ContentAlign(uiTextAlign.Right, uiTextAlign.Center));
		}

		private void SetupBackButton(uiButton c) {
			c
				.Setup.Layout_Dock_Left()
				.Width_Content()
				.Image(ShellImages.쮩, a.nj.쯚쮷(), a.nj.쯚쮷())
				.Border(SkiaSharp.SKColors.Transparent)
				.ColorNormalBack(SkiaSharp.SKColors.Transparent)
				.Margin(a.nj.쯛쮛())
				.IsFocusable(false)
				.OnClick(OnBackClick)
				.Hide();
		}

		private void OnBackClick(uiButton c) {
			GoBack();
		}

		/// <summary>
		/// The two overloads differ only in the caption type, a plain string or a localized bbLoc.
		/// Without an icon, no image is set.
		/// </summary>
		private uiButton AddMenuButton(string c, Action<uiButton> g, RES_BITMAP icon = null) {
			return MenuPanel.Add<uiButton>(a.nj.쮜쮱(), (i) => {
				i.Setup.Layout_Dock_Top().Caption(c).OnClick(g);
				if (icon != null)
					i.Setup.Image(icon, a.nj.쯚쮷(), a.nj.쯚쮷());
			});
		}

		private uiButton AddMenuButton(bbLoc c, Action<uiButton> g, RES_BITMAP icon = null) {
			return MenuPanel.Add<uiButton>(a.nj.쮜쮱(), (i) => {
				i.Setup.Layout_Dock_Top().Caption(c).OnClick(g);
				if (icon != null)
					i.Setup.Image(icon, a.nj.쯚쮷(), a.nj.쯚쮷());
			});
		}

		public uiButton AddActionButton(string c, Action<uiButton> g, RES_BITMAP icon = null) {
			// Action buttons always get an image, ShellImages.쮯 when icon is null. Anything added
			// here is removed by the next ShowPage, which clears ActionPanel.
			return ActionPanel.Add<uiButton>(a.nj.쮜쮕(), (i) => i.Setup.Layout_Dock_Top().Caption(c).OnClick(g).Image((icon ?? ShellImages.쮯), a.nj.쯚쮷(), a.nj.쯚쮷()));
		}

		public uiButton AddActionButton(bbLoc c, Action<uiButton> g, RES_BITMAP icon = null) {
			return ActionPanel.Add<uiButton>(a.nj.쮜쮕(), (i) => i.Setup.Layout_Dock_Top().Caption(c).OnClick(g).Image((icon ?? ShellImages.쮯), a.nj.쯚쮷(), a.nj.쯚쮷()));
		}

		public void AddActionSeparator() {
			ActionPanel.Add<uiLine>(l => l.Setup.Layout_Dock_Top());
		}




		public void ShowHome() {
			// The Show methods that use clearHistory act like menu entries. Those that pass
			// pushHistory let back return to the caller.
			ShowPage(homePage, false, true);
		}

		public void ShowVehicles() {
			ShowPage(vehiclesPage, false, true);
		}

		public void ShowMessages() {
			ShowPage(messagesPage, false, true);
		}

		public void ShowAllMessages() {
			// The filter is set before the page is shown. Because messagesPage is reused, the
			// filter also applies on later visits through the menu.
			messagesPage.ShowAll();
			ShowPage(messagesPage, false, true);
		}

		public void ShowErrorMessages() {
			messagesPage.ShowErrors();
			ShowPage(messagesPage, false, true);
		}

		public void ShowWarningMessages() {
			messagesPage.ShowWarnings();
			ShowPage(messagesPage, false, true);
		}

		public void ShowVehiclesByLastDownload() {
			// The sort is applied to the shared vehicles page and stays in effect when Vehicles is
			// later opened from the menu.
			vehiclesPage.SortByLastDownload();
			ShowPage(vehiclesPage, false, true);
		}

		public void ShowVehiclesByCalibration() {
			vehiclesPage.SortByCalibration();
			ShowPage(vehiclesPage, false, true);
		}

		public void ShowVehiclesByDocuments() {
			vehiclesPage.SortByDocuments();
			ShowPage(vehiclesPage, false, true);
		}

		public void ShowVehiclesByErrors() {
			vehiclesPage.SortByErrors();
			ShowPage(vehiclesPage, false, true);
		}

		public void ShowInformationMessages() {
			messagesPage.ShowInformation();
			ShowPage(messagesPage, false, true);
		}

		public void ShowImport() {
			// This shows the same page as the Drivers menu entry, but it pushes history instead of
			// clearing it.
			ShowPage(driversPage, true);
		}

		public void ShowReports() {
			ShowPage(analyticsPage, false, true);
		}

		public void ShowVersionPage() {
			// The page is prepared before it is shown, as PopPage does for pages taken from
			// history.
			licensePage.PrepareToShow();
			ShowPage(licensePage, true);
		}

		public void ShowDriverList() {
			ShowPage(driverListPage, true);
		}

		public void 쯏() {
			ShowPage(extraRootPage, false, true);
		}

		/// <summary>
		/// Both overloads have defaults after the string, so a call with only a string, or with an
		/// untyped null, matches both and does not compile. Callers must pass a typed preloaded
		/// value.
		/// </summary>
		public void ShowGpsPositions(string c, lornerex.NorvaBex.API.Interface.Driver preloaded = null, DateTime? g = null, DateTime? i = null) {
			activityPage.Load(c, preloaded, g, i);
			ShowPage(activityPage, true);
		}

		public void ShowGpsPositions(string c, lornerex.NorvaBex.API.Interface.Vehicle preloaded = null, DateTime? g = null, DateTime? i = null) {
			activityPage.Load(c, preloaded, g, i);
			ShowPage(activityPage, true);
		}

		public void ShowDriverCardDownloads(string c, lornerex.NorvaBex.API.Interface.Driver preloaded = null, DateTime? g = null, DateTime? i = null) {
			driverActivityPage.Load(c, preloaded, g, i);
			ShowPage(driverActivityPage, true);
		}

		public void ShowDriverFiles(string c, string g) {
			fileListPage.Load(c, g);
			ShowPage(fileListPage, true);
		}

		public void ShowDownloadFile(string c, lornerex.NorvaBex.API.Interface.DriverDownloadFileInfo g) {
			// The driver and vehicle overloads share one download page, so loading one replaces
			// what the other loaded.
			downloadFilePage.Load(c, g);
			ShowPage(downloadFilePage, true);
		}

		public void ShowVehicleFiles(string c, string g) {
			secondFileListPage.Load(c, g);
			ShowPage(secondFileListPage, true);
		}

		public void ShowDownloadFile(string c, lornerex.NorvaBex.API.Interface.VehicleDownloadFileInfo g) {
			downloadFilePage.Load(c, g);
			ShowPage(downloadFilePage, true);
		}

		public void ShowImportSource(string c) {
			singleItemPage.Load(c);
			ShowPage(singleItemPage, true);
		}

		public void 쮗() {
			// A new page instance is pushed on each call, so repeated calls stack separate
			// instances in history.
			ShowPage(new global::ShellPages.쯟(null, null), true);
		}

		public void 쯞() {
			ShowPage(new global::ShellPages.쮃(null, null), true);
		}

		public void ShowWatchLimits() {
			var p = new global::ShellPages.WatchLimitsPage(null, null);
			p.GetShell();
			ShowPage(p, true);
		}

		/// <summary>
		/// Here the page is prepared after it is shown, unlike ShowWatchLimits, which prepares it first.
		/// </summary>
		public void ShowLog() {
			var p = new lornerex.NorvaBex.App.LogView(null, null);
			ShowPage(p, true);
			p.GetShell();
		}

		public void 쮣() {
			ShowPage(new global::ShellPages.쮈(null, null), true);
		}

		public void ShowDriverSummary(lornerex.NorvaBex.API.Interface.DashBoardDriver d) {
			// A fresh page is loaded before it is shown, so its title and action buttons reflect
			// d.
			var p = new global::ShellPages.DriverSummaryPage(null, null);
			p.Load(d);
			ShowPage(p, true);
		}

		public void ShowVehicle(lornerex.NorvaBex.API.Interface.DashBoardVehicle d) {
			var p = new global::ShellPages.VehiclePage(null, null);
			p.Load(d);
			ShowPage(p, true);
		}

		public async Task<bool> OpenReport(lornerex.NorvaBex.API.Interface.ReportInfo rep) {
			var v = new global::ShellPages.ReportViewPage(null, null);
			// The page is shown only when LoadReport succeeds. On false, nothing is shown, history
			// is unchanged, and the caller gets false.
			if (await v.LoadReport(rep)) {
				ShowPage(v, true);
				return true;
			}
			return false;
		}

		public async Task<bool> OpenReport(rep_Base rep) {
			var v = new global::ShellPages.ReportViewPage(null, null);
			// This has the same flow as the ReportInfo overload, for a report object already in
			// memory.
			if (await v.LoadReport(rep)) {
				ShowPage(v, true);
				return true;
			}
			return false;
		}

		public void ShowVehicleDocuments(lornerex.NorvaBex.API.Interface.DashBoardVehicle d) {
			var p = new global::ShellPages.VehicleDocumentsPage(null, null);
			p.Load(d);
			ShowPage(p, true);
		}

		public void ShowDriverPersonalData(string c, lornerex.NorvaBex.API.Interface.Driver existingDriver = null) {
			var p = new global::ShellPages.DriverPersonalDataPage(null, null);
			p.Load(c, existingDriver);
			ShowPage(p, true);
		}

		public void ShowDriverDetail(string identity, (DateTime from, DateTime to)? period = null, string selectMessageIdentity = null) {
			var v = new global::ShellPages.DriverDetailPage(null, null);
			v.ShowDriver(identity, period, selectMessageIdentity);
			ShowPage(v, true);
		}

		public void OpenEvaluationFile() {
			var v = new global::ShellPages.DriverDetailPage(null, null);
			// The page is reset before it is shown, and the file open starts only after ShowPage
			// has attached it to the shell.
			v.ResetForExport();
			ShowPage(v, true);
			v.OpenEvaluationFile();
		}

		public void ShowDriverErrors(string c, string g, DriverErrorKind i = DriverErrorKind.쯒) {
			var p = new global::ShellPages.DriverEvaluationMessagesPage(null, null);
			// Without i, the page loads with DriverErrorKind.쯒.
			p.Load(c, g, i);
			ShowPage(p, true);
		}

		public void ShowVehicleMessages(string c) {
			var p = new global::ShellPages.VehicleMessagesPage(null, null);
			// The second Load argument is always null from this method.
			p.Load(c, null);
			ShowPage(p, true);
		}
	}
}
