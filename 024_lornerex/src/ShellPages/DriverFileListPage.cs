using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;

namespace ShellPages;

/// <summary>
/// The downloaded files of one driver (shell: 쯒(identity, name)); a file opens its page
/// (shell: 쯒(identity, DriverDownloadFileInfo)).
/// </summary>
internal class DriverFileListPage : global::쯒.MainShellPage
{
	private static readonly bbLoc title = new(nameof(title), nameof(title), bbLocalizationPriority.Default);
	private string identity;
	private string name;
	private uiObject list;

	public DriverFileListPage(string c = null, uiStyle g = null) : base(c, g)
	{
		Setup.ScrollingV(true);
		list = global::쯒.쯨.쯒(this);
	}

	public void 쯒(string c, string g)
	{
		identity = c;
		name = g;
		base.쯒($"{title.GetText()} {name}");
		쯒();
	}

	public override async void 쯒()
	{
		list.Clear();
		if (identity == null || 쯛() == null)
			return;
		var response = await 쯛().DriverFilesLoadInfo(new API_DriverFilesLoadInfo_Request { Token = 찀(), DriverIdentity = identity });
		foreach (var file in response.Files)
		{
			var f = file;
			global::쯒.쯨.쯒(list, $"{f.DownloadTime.ToLocalTime():g} {f.FileName}", _ => 쮜()?.쯒(identity, f), false);
		}
	}
}
