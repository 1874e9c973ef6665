/*
 * Builds the start page from the shell session's dashboard: the company, whether background work
 * is busy or up to date, the counts of drivers, vehicles and messages, and links that call the
 * shell's navigation methods. Animate rebuilds the whole panel whenever the session's dashboard
 * time differs from the last time shown. ApplyLanguage forces a rebuild by resetting that time.
 * Build reads GetDashboard afresh each time and leaves the panel empty when it is null.
 */
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;

namespace ShellPages;

/// <summary>
/// The home page the shell starts on: the company and the state of the background work from the
/// dashboard, the counts of drivers, vehicles and messages, and the ways on to the lists (the
/// shell's navigation: drivers, vehicles by last download / calibration / documents / errors,
/// messages by kind, import, reports).
/// </summary>
internal class HomePage : global::ShellCore.MainShellPage
{
	private static readonly bbLoc title = new(nameof(title), nameof(title), bbLocalizationPriority.Default);
	private static readonly bbLoc companyLoc = new(nameof(companyLoc), nameof(companyLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc upToDateLoc = new(nameof(upToDateLoc), nameof(upToDateLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc busyLoc = new(nameof(busyLoc), nameof(busyLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc driversLoc = new(nameof(driversLoc), nameof(driversLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc vehiclesLoc = new(nameof(vehiclesLoc), nameof(vehiclesLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc messagesLoc = new(nameof(messagesLoc), nameof(messagesLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc lastDownloadLoc = new(nameof(lastDownloadLoc), nameof(lastDownloadLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc calibrationLoc = new(nameof(calibrationLoc), nameof(calibrationLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc documentsLoc = new(nameof(documentsLoc), nameof(documentsLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc errorsLoc = new(nameof(errorsLoc), nameof(errorsLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc warningsLoc = new(nameof(warningsLoc), nameof(warningsLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc informationLoc = new(nameof(informationLoc), nameof(informationLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc importLoc = new(nameof(importLoc), nameof(importLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc reportsLoc = new(nameof(reportsLoc), nameof(reportsLoc), bbLocalizationPriority.Default);
	private readonly uiObject panel;
	/// <summary>
	/// MaxValue marks that nothing has been built yet. It differs from any real dashboard time
	/// other than MaxValue, so the first Animate builds the page.
	/// </summary>
	private DateTime shown = DateTime.MaxValue;

	public HomePage(string c = null, uiStyle g = null) : base(c, g)
	{
		Setup.ScrollingV(true);
		panel = global::쯒.쯨.AddPanel(this);
	}

	protected override void ApplyLanguage()
	{
		base.SetTitle(title.GetText());
		// Resetting to MaxValue makes the next Animate rebuild the page, so every caption picks up
		// the new language.
		shown = DateTime.MaxValue;
	}

	public override void Animate(uiAnimationContext ac)
	{
		base.Animate(ac);
		if (shown != global::ShellCore.ShellSession.GetDashboardTime())
		{
			shown = global::ShellCore.ShellSession.GetDashboardTime();
			Build();
		}
	}

	private void Build()
	{
		// Everything is cleared first, so a null dashboard leaves a blank page rather than stale
		// counts.
		panel.Clear();
		var d = GetDashboard();
		if (d == null)
			return;
		var list = global::쯒.쯨.AddRecordList(panel);
		global::쯒.쯨.AddLabelValue(list, companyLoc.GetText(), d.Company?.Name ?? "");
		var s = d.Status;
		// The page is busy if an update is in progress, files are being prepared, or any of the
		// counts of files to load, drivers to evaluate and reports to build is positive. For
		// example, FilesToLoad 3 with everything else idle gives busy, while all flags false and
		// all counts zero gives up to date. A null status counts as not busy.
		var busy = s != null && (s.UpdateInProgress || s.PreparingFiles || s.FilesToLoad > 0 || s.DriversToEvaluate > 0 || s.ReportsToBuild > 0);
		// Only the caption switches between busy and up to date. The value is always UtcUpToDate
		// in local time, or a dash when there is no status or IsSet is false.
		global::쯒.쯨.AddLabelValue(list, busy ? busyLoc.GetText() : upToDateLoc.GetText(), s != null && global::쯒.쯨.IsSet(s.UtcUpToDate) ? s.UtcUpToDate.ToLocalTime().ToString("g") : "-");

		// Archived drivers are left out of the count, and a null list counts as zero.
		var drivers = d.Drivers?.Count(x => !x.Archived) ?? 0;
		global::쯒.쯨.AddHeaderLine(panel, driversLoc.GetText());
		global::쯒.쯨.쯒(panel, $"{driversLoc.GetText()}: {drivers}", _ => GetShell()?.ShowDriverList(), false);
		global::쯒.쯨.쯒(panel, importLoc.GetText(), _ => GetShell()?.ShowImport(), false);

		// Built into a list once, so the count and both Any checks below work on the same
		// non-archived vehicles. A null list becomes empty.
		var vehicles = d.Vehicles?.Where(x => !x.Archived).ToList() ?? new List<DashBoardVehicle>();
		global::쯒.쯨.AddHeaderLine(panel, $"{vehiclesLoc.GetText()}: {vehicles.Count}");
		global::쯒.쯨.쯒(panel, lastDownloadLoc.GetText(), _ => GetShell()?.ShowVehiclesByLastDownload(), false);
		global::쯒.쯨.쯒(panel, calibrationLoc.GetText(), _ => GetShell()?.ShowVehiclesByCalibration(), false);
		// The extra flag is true when any non-archived vehicle has a document warning. It sits in
		// the same argument position the warnings link below uses.
		global::쯒.쯨.쯒(panel, documentsLoc.GetText(), _ => GetShell()?.ShowVehiclesByDocuments(), false, vehicles.Any(lornerex.NorvaBex.App.CustomUICommands.VehicleStatus.HasDocumentWarning));
		// This flag sits one position later and is true when any non-archived vehicle has at least
		// one error. The error-messages link uses the same position.
		global::쯒.쯨.쯒(panel, errorsLoc.GetText(), _ => GetShell()?.ShowVehiclesByErrors(), false, false, vehicles.Any(v => lornerex.NorvaBex.App.CustomUICommands.VehicleStatus.GetErrorCount(v) > 0));

		// Unlike drivers and vehicles, messages are counted with no filtering. A null list counts
		// as zero.
		var messages = d.Messages ?? new List<LogMessage>();
		global::쯒.쯨.AddHeaderLine(panel, $"{messagesLoc.GetText()}: {messages.Count}");
		global::쯒.쯨.쯒(panel, messagesLoc.GetText(), _ => GetShell()?.ShowAllMessages(), false);
		// This flag is true when any message has the Error type. The warnings link passes its own
		// flag one position earlier.
		global::쯒.쯨.쯒(panel, errorsLoc.GetText(), _ => GetShell()?.ShowErrorMessages(), false, false, messages.Any(m => m.Type == MessageType.Error));
		global::쯒.쯨.쯒(panel, warningsLoc.GetText(), _ => GetShell()?.ShowWarningMessages(), false, messages.Any(m => m.Type == MessageType.Warning));
		global::쯒.쯨.쯒(panel, informationLoc.GetText(), _ => GetShell()?.ShowInformationMessages(), false);

		global::쯒.쯨.AddSeparator(panel);
		global::쯒.쯨.쯒(panel, reportsLoc.GetText(), _ => GetShell()?.ShowReports(), false);
	}
}
