using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;

namespace ShellPages;

/// <summary>
/// A driver's evaluation messages of one kind (shell: ShowDriverErrors(identity, name, DriverErrorKind)): solved ones, open
/// errors, or open unknown (undocumented) periods, as the driver page counts them; a message opens
/// the driver's message page on it.
/// </summary>
internal class DriverEvaluationMessagesPage : global::ShellCore.MainShellPage
{
	private static readonly bbLoc title = new(nameof(title), nameof(title), bbLocalizationPriority.Default);
	private string identity;
	private global::ShellCore.DriverErrorKind kind;
	private uiObject list;

	public DriverEvaluationMessagesPage(string c = null, uiStyle g = null) : base(c, g)
	{
		Setup.ScrollingV(true);
		list = global::쯒.쯨.AddPanel(this);
	}

	public void Load(string c, string g, global::ShellCore.DriverErrorKind i)
	{
		identity = c;
		kind = i;
		base.SetTitle($"{title.GetText()} {g}");
		PrepareToShow();
	}

	private bool Shows(Message c)
	{
		var state = c.REF_Context?.State ?? default;
		if (kind == global::ShellCore.DriverErrorKind.쯒)
			return state == MessageState.Solved;
		if (state == MessageState.Solved)
			return false;
		return (c.Class == MessageClass.Undocumented) == (kind == global::ShellCore.DriverErrorKind.쮉);
	}

	public override async void PrepareToShow()
	{
		list.Clear();
		if (identity == null || GetApi() == null)
			return;
		var driver = (await GetApi().DriverLoad(new API_DriverLoad_Request { Token = GetAccessToken(), DriverIdentity = identity, Evaluation = true })).Driver;
		var messages = driver?.Evaluation?.RegulationEvaluations?.SelectMany(r => r.Messages).Where(m => m != null && Shows(m)).OrderByDescending(m => m.TimeBegin) ?? Enumerable.Empty<Message>();
		foreach (var message in messages)
		{
			var m = message;
			global::쯒.쯨.쯒(list, $"{m.TimeBegin.ToLocalTime():g} {m.GetText()}", _ => GetShell()?.ShowDriverDetail(identity, null, m.Identity), false);
		}
	}
}
