/*
 * Shows one dashboard vehicle's registration, VIN, last download and next calibration, and adds
 * action buttons that open its files and its messages. Load keeps the vehicle and redraws the
 * panel at once from the data passed in, with no API call. The buttons read the stored vehicle
 * when clicked, so before Load they do nothing.
 */
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;

namespace ShellPages;

/// <summary>
/// One vehicle of the vehicle list (shell: ShowVehicle(DashBoardVehicle)): its identification, last download
/// and calibration, and the ways on to its downloaded files and its events.
/// </summary>
internal class VehiclePage : global::ShellCore.MainShellPage
{
	private static readonly bbLoc title = new(nameof(title), nameof(title), bbLocalizationPriority.Default);
	private static readonly bbLoc registrationLoc = new(nameof(registrationLoc), nameof(registrationLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc vinLoc = new(nameof(vinLoc), nameof(vinLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc lastDownloadLoc = new(nameof(lastDownloadLoc), nameof(lastDownloadLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc calibrationLoc = new(nameof(calibrationLoc), nameof(calibrationLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc filesLoc = new(nameof(filesLoc), nameof(filesLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc eventsLoc = new(nameof(eventsLoc), nameof(eventsLoc), bbLocalizationPriority.Default);
	private DashBoardVehicle vehicle;
	private uiObject panel;

	public VehiclePage(string c = null, uiStyle g = null) : base(c, g)
	{
		Setup.ScrollingV(true);
		panel = global::쯒.쯨.AddPanel(this);
	}

	public void Load(DashBoardVehicle c)
	{
		vehicle = c;
		// When no registration number is known, the vehicle identity is used, so both the title
		// and the first row show the identity instead.
		var registration = c.Identification?.VehicleRegistrationNumber ?? c.Identity;
		base.SetTitle($"{title.GetText()} {registration}");
		// The panel is rebuilt from scratch, so calling Load again replaces the previous vehicle's
		// rows.
		panel.Clear();
		var list = global::쯒.쯨.AddRecordList(panel);
		global::쯒.쯨.AddLabelValue(list, registrationLoc.GetText(), registration);
		global::쯒.쯨.AddLabelValue(list, vinLoc.GetText(), c.Identification?.VehicleIdentificationNumber ?? "");
		global::쯒.쯨.AddLabelValue(list, lastDownloadLoc.GetText(), Date(c.EvaluationOverview?.LastVehicleDownload));
		global::쯒.쯨.AddLabelValue(list, calibrationLoc.GetText(), Date(c.EvaluationOverview?.NextCalibrationDate));
	}

	/// <summary>
	/// A missing date, or one for which IsSet is false, shows as a dash. Any other date is
	/// converted to local time and shown as a short date.
	/// </summary>
	private static string Date(DateTime? c) => c.HasValue && global::쯒.쯨.IsSet(c.Value) ? c.Value.ToLocalTime().ToString("d") : "-";

	public override void AddActionButtons(uiObject c)
	{
		// The files page gets the registration as its display name, or the identity when there is
		// none, matching this page's title.
		GetShell()?.AddActionButton(filesLoc, _ => { if (vehicle != null) GetShell()?.ShowVehicleFiles(vehicle.Identity, vehicle.Identification?.VehicleRegistrationNumber ?? vehicle.Identity); });
		GetShell()?.AddActionButton(eventsLoc, _ => { if (vehicle != null) GetShell()?.ShowVehicleMessages(vehicle.Identity); });
	}
}
