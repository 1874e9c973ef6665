/*
 * Lists the downloaded files of one driver, each as a line of download time and file name that
 * opens that file's page. Load stores the identity and display name. PrepareToShow clears the list
 * and fetches the files again from the API.
 */
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;

namespace ShellPages;

/// <summary>
/// The downloaded files of one driver (shell: ShowDriverFiles(identity, name)); a file opens its page
/// (shell: ShowDownloadFile(identity, DriverDownloadFileInfo)).
/// </summary>
internal class DriverFileListPage : global::ShellCore.MainShellPage
{
	private static readonly bbLoc title = new(nameof(title), nameof(title), bbLocalizationPriority.Default);
	private string identity;
	private string name;
	private uiObject list;

	public DriverFileListPage(string c = null, uiStyle g = null) : base(c, g)
	{
		Setup.ScrollingV(true);
		list = global::쯒.쯨.AddPanel(this);
	}

	public void Load(string c, string g)
	{
		identity = c;
		name = g;
		base.SetTitle($"{title.GetText()} {name}");
		PrepareToShow();
	}

	public override async void PrepareToShow()
	{
		list.Clear();
		if (identity == null || GetApi() == null)
			return;
		var response = await GetApi().DriverFilesLoadInfo(new API_DriverFilesLoadInfo_Request { Token = GetAccessToken(), DriverIdentity = identity });
		foreach (var file in response.Files)
		{
			// Copying into f ties each callback to its own file entry.
			var f = file;
			// The callback reads the identity field when it runs, so after a later Load an old
			// line would name the new driver.
			global::쯒.쯨.쯒(list, $"{f.DownloadTime.ToLocalTime():g} {f.FileName}", _ => GetShell()?.ShowDownloadFile(identity, f), false);
		}
	}
}
