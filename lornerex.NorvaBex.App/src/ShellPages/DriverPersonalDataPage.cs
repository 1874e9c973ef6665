/*
 * Shows a driver's name, birth date, e-mail and phone. Load uses the driver the caller passes in,
 * or fetches it by identity from the API when none is given, and then rebuilds the panel.
 */
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;

namespace ShellPages;

/// <summary>
/// A driver's personal data (shell: ShowDriverPersonalData(identity, Driver)); the driver is loaded unless the caller
/// already has it.
/// </summary>
internal class DriverPersonalDataPage : global::ShellCore.MainShellPage
{
	private static readonly bbLoc title = new(nameof(title), nameof(title), bbLocalizationPriority.Default);
	private static readonly bbLoc nameLoc = new(nameof(nameLoc), nameof(nameLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc birthLoc = new(nameof(birthLoc), nameof(birthLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc emailLoc = new(nameof(emailLoc), nameof(emailLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc phoneLoc = new(nameof(phoneLoc), nameof(phoneLoc), bbLocalizationPriority.Default);
	private uiObject panel;

	public DriverPersonalDataPage(string c = null, uiStyle g = null) : base(c, g)
	{
		Setup.ScrollingV(true);
		panel = global::쯒.쯨.AddPanel(this);
	}

	/// <summary>
	/// The plain title is set before any await, so the page has a caption while the driver loads.
	/// It is set again with the full name once data is present.
	/// </summary>
	public async void Load(string c, Driver g = null)
	{
		base.SetTitle(title.GetText());
		if (g == null && GetApi() != null)
			g = (await GetApi().DriverLoad(new API_DriverLoad_Request { Token = GetAccessToken(), DriverIdentity = c })).Driver;
		// The panel is cleared only after the fetch, so the old rows stay visible while waiting.
		// If there is no personal information, the panel is left empty.
		panel.Clear();
		var info = g?.PersonalInformation;
		if (info == null)
			return;
		base.SetTitle($"{title.GetText()} {info.FullName}");
		var list = global::쯒.쯨.AddRecordList(panel);
		global::쯒.쯨.AddLabelValue(list, nameLoc.GetText(), info.FullName?.ToString());
		// A birth date for which IsSet is false shows as a dash. Any other date uses the short
		// date format with no conversion to local time.
		global::쯒.쯨.AddLabelValue(list, birthLoc.GetText(), global::쯒.쯨.IsSet(info.DateOfBirth) ? info.DateOfBirth.ToString("d") : "-");
		global::쯒.쯨.AddLabelValue(list, emailLoc.GetText(), info.Email);
		global::쯒.쯨.AddLabelValue(list, phoneLoc.GetText(), info.Phone);
	}
}
