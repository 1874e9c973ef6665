/*
 * Shows one downloaded driver-card or vehicle file. The name and download time appear at once, and
 * the signature result follows after the server has analysed the file. Each Load overload draws
 * the page twice through Show: first without a signature, then again after the API call. Show
 * rebuilds the panel from scratch each time, so the second draw replaces the first.
 */
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;

namespace ShellPages;

/// <summary>
/// One downloaded file of a driver or vehicle (shell: ShowDownloadFile(identity, DriverDownloadFileInfo /
/// VehicleDownloadFileInfo)): the file is analysed and its name, time, signature check and message shown.
/// </summary>
internal class DownloadFilePage : global::ShellCore.MainShellPage
{
	private static readonly bbLoc title = new(nameof(title), nameof(title), bbLocalizationPriority.Default);
	private static readonly bbLoc fileLoc = new(nameof(fileLoc), nameof(fileLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc timeLoc = new(nameof(timeLoc), nameof(timeLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc signatureLoc = new(nameof(signatureLoc), nameof(signatureLoc), bbLocalizationPriority.Default);
	private uiObject panel;

	public DownloadFilePage(string c = null, uiStyle g = null) : base(c, g)
	{
		Setup.ScrollingV(true);
		panel = global::쯒.쯨.AddPanel(this);
	}

	/// <summary>
	/// This is async void, so the caller does not wait and any exception from the API call is not
	/// returned to it. Without an API the page keeps only the name and time.
	/// </summary>
	public async void Load(string c, DriverDownloadFileInfo g)
	{
		Show(g.FileName, g.DownloadTime, null);
		if (GetApi() == null)
			return;
		var response = await GetApi().DriverFileAnalyze(new API_DriverFileAnalyze_Request { Token = GetAccessToken(), DriverIdentity = c, FullCardNumber = g.FullCardNumber, FileHash = g.FileHash });
		var info = response.FileInfo?.DriverCardFileInfo;
		// If the response carries no driver card file info, the redraw again leaves out the
		// signature row.
		Show(g.FileName, g.DownloadTime, info == null ? null : (info.SignatureOK, info.SignatureMessage));
	}

	public async void Load(string c, VehicleDownloadFileInfo g)
	{
		Show(g.FileName, g.DownloadTime, null);
		if (GetApi() == null)
			return;
		var response = await GetApi().VehicleFileAnalyze(new API_VehicleFileAnalyze_Request { Token = GetAccessToken(), VehicleIdentity = c, FileHash = g.FileHash });
		var info = response.FileInfo?.VehicleFileInfo;
		// Same as the driver overload, except that it reads VehicleFileInfo and sends no card
		// number.
		Show(g.FileName, g.DownloadTime, info == null ? null : (info.SignatureOK, info.SignatureMessage));
	}

	/// <summary>
	/// A null signature leaves out the signature row. Otherwise the message is shown with
	/// SuccessColor only when ok is true.
	/// </summary>
	private void Show(string file, DateTime time, (bool ok, string message)? signature)
	{
		base.SetTitle($"{title.GetText()} {file}");
		panel.Clear();
		var list = global::쯒.쯨.AddRecordList(panel);
		global::쯒.쯨.AddLabelValue(list, fileLoc.GetText(), file);
		// A time for which IsSet is false shows as a dash. Any other time is converted to local
		// time and shown in short general format.
		global::쯒.쯨.AddLabelValue(list, timeLoc.GetText(), global::쯒.쯨.IsSet(time) ? time.ToLocalTime().ToString("g") : "-");
		if (signature.HasValue)
			global::쯒.쯨.AddRecord(list, signatureLoc.GetText(), signature.Value.message, signature.Value.ok ? global::쯒.쯨.SuccessColor : global::쯒.쯨.쯦);
	}
}
