/*
 * Lists a driver's card downloads over an optional period, one text line per download showing its
 * time and file name. Load stores the driver identity and the period and sets the title from the
 * preloaded driver's name. PrepareToShow then clears the list and fetches the downloads from the
 * API.
 */
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;

namespace ShellPages;

/// <summary>
/// A driver's card downloads in a period (shell: ShowDriverCardDownloads(identity, Driver, from, to), opened from the
/// driver's message page with the timeline selection).
/// </summary>
internal class DriverCardDownloadsPage : global::ShellCore.MainShellPage
{
	private static readonly bbLoc title = new(nameof(title), nameof(title), bbLocalizationPriority.Default);
	private string identity;
	private DateTime? from;
	private DateTime? to;
	private uiObject list;

	public DriverCardDownloadsPage(string c = null, uiStyle g = null) : base(c, g)
	{
		Setup.ScrollingV(true);
		list = global::쯒.쯨.AddPanel(this);
	}

	public void Load(string c, Driver preloaded, DateTime? g, DateTime? i)
	{
		identity = c;
		from = g;
		to = i;
		base.SetTitle($"{title.GetText()} {preloaded?.PersonalInformation?.FullName}");
		PrepareToShow();
	}

	public override async void PrepareToShow()
	{
		// The list is cleared before the checks, so a page with no identity or no API shows an
		// empty list.
		list.Clear();
		if (identity == null || GetApi() == null)
			return;
		// A missing start or end is sent as DateTime.MinValue.
		var response = await GetApi().DriverDownloadsLoad(new API_DriverDownloadsLoad_Request { Token = GetAccessToken(), DriverIdentity = identity, TimeBegin = from ?? DateTime.MinValue, TimeEnd = to ?? DateTime.MinValue });
		foreach (var download in response.Downloads)
			global::쯒.쯨.AddTextLine(list, $"{download.LastCardDownload.ToLocalTime():g} {download.FileName}", null, false);
	}
}
