using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;

namespace ShellPages;

/// <summary>
/// The documents of one vehicle (shell: ShowVehicleDocuments(DashBoardVehicle)): each document with the date it is
/// valid until, in the warning colour within the warning days of the watch limits.
/// </summary>
internal class VehicleDocumentsPage : global::ShellCore.MainShellPage
{
	private static readonly bbLoc title = new(nameof(title), nameof(title), bbLocalizationPriority.Default);
	private uiObject panel;

	public VehicleDocumentsPage(string c = null, uiStyle g = null) : base(c, g)
	{
		Setup.ScrollingV(true);
		panel = global::쯒.쯨.AddPanel(this);
	}

	public void Load(DashBoardVehicle c)
	{
		base.SetTitle($"{title.GetText()} {c.Identification?.VehicleRegistrationNumber ?? c.Identity}");
		panel.Clear();
		var list = global::쯒.쯨.AddRecordList(panel);
		foreach (var (name, validUntil) in lornerex.NorvaBex.App.CustomUICommands.VehicleStatus.GetDocuments(c.Documents))
		{
			var warn = (validUntil - DateTime.UtcNow).TotalDays <= global::ShellCore.ShellSession.GetWatchLimits().DocumentWarnDays;
			global::쯒.쯨.AddRecord(list, name, validUntil.ToLocalTime().ToString("d"), warn ? global::쯒.쯨.쯬 : null);
		}
	}
}
