/*
 * Shows the non-archived drivers of the dashboard in a table of name, last update, last card
 * download and card expiry. Activating a row opens that driver's summary. The rows are loaded once
 * at construction. After that, Animate reloads them from GetDashboard whenever the shell session's
 * status time changes.
 */
using lornerex.App.Data;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.App;

namespace ShellPages;

/// <summary>
/// The drivers of the dashboard (shell: ShowDriverList(), opened when an import is done): a table of the
/// drivers not archived, with the card's last download and expiry of their evaluation overview
/// ("never" where there is none, as the drivers' dashboard shows them); a row opens the driver's
/// page (shell: ShowDriverSummary(DashBoardDriver)).
/// </summary>
internal class DriversPage : global::ShellCore.MainShellPage
{
	private static readonly bbLoc title = new(nameof(title), nameof(title), bbLocalizationPriority.Default);
	private static readonly bbLoc nameLoc = new(nameof(nameLoc), nameof(nameLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc lastUpdateLoc = new(nameof(lastUpdateLoc), nameof(lastUpdateLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc lastCardDownloadLoc = new(nameof(lastCardDownloadLoc), nameof(lastCardDownloadLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc cardExpiryLoc = new(nameof(cardExpiryLoc), nameof(cardExpiryLoc), bbLocalizationPriority.Default);
	private readonly bbDataSource dataSource = new();
	/// <summary>
	/// Starts at MinValue, so the first Animate reloads unless the status time is itself MinValue.
	/// </summary>
	private DateTime lastDataChange = DateTime.MinValue;

	public DriversPage(string c = null, uiStyle g = null) : base(c, g)
	{
		base.SetTitle(title.GetText());
		dataSource.Header.AddColumn(nameof(nameLoc)).WithCaption(nameLoc).WithWidth(ParseValue("300dip")).WithGetValue((DashBoardDriver d) => d.FullName);
		dataSource.Header.AddColumn(nameof(lastUpdateLoc)).WithCaption(lastUpdateLoc).WithWidth(ParseValue("160dip")).WithGetValue((DashBoardDriver d) => d.LastUpdate);
		// A driver with no evaluation overview passes null here, which DateOrNever handles.
		dataSource.Header.AddColumn(nameof(lastCardDownloadLoc)).WithCaption(lastCardDownloadLoc).WithWidth(ParseValue("160dip")).WithGetValue((DashBoardDriver d) => DateOrNever(d.EvaluationOverview?.LastCardDownload));
		dataSource.Header.AddColumn(nameof(cardExpiryLoc)).WithCaption(cardExpiryLoc).WithWidth(ParseValue("160dip")).WithGetValue((DashBoardDriver d) => DateOrNever(d.EvaluationOverview?.CardExpiry));
		var table = Add<uiTable>(t => t.Setup.Layout_Dock_Fill().Size_Fit());
		table.SetDataSource(dataSource);
		table.OnRowActivate += (_, e) =>
		{
			// Rows whose data is not a DashBoardDriver are ignored.
			if (e.Data is DashBoardDriver driver)
				GetShell()?.ShowDriverSummary(driver);
		};
		PrepareToShow();
	}

	/// <summary>
	/// When IsValid accepts the date, the date itself is returned; otherwise the localized never
	/// text is returned, so the column holds either a date or a text and the result is typed as
	/// object. A null date is tested as DateTime.MinValue, so whether it shows as never depends on
	/// what IsValid says about MinValue.
	/// </summary>
	private static object DateOrNever(DateTime? date) => ZWelmerio.Texts.IsValid(date ?? DateTime.MinValue) ? date : (object)CsLocalizationText.DownloadName_Nikdy;

	public override void Animate(uiAnimationContext ac)
	{
		base.Animate(ac);
		if (global::ShellCore.ShellSession.GetStatusTime() != lastDataChange)
		{
			lastDataChange = global::ShellCore.ShellSession.GetStatusTime();
			PrepareToShow();
		}
	}

	public override void PrepareToShow()
	{
		var drivers = GetDashboard()?.Drivers;
		if (drivers != null)
			dataSource.Load(drivers.Where(d => !d.Archived).ToList());
	}
}
