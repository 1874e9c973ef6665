/*
 * Shows the dashboard's log messages in a table of time, type and text, optionally narrowed to one
 * message type. The public Show methods set the filter and reload. Animate reloads whenever the
 * shell session's status time changes, so the table follows new dashboard data without the caller
 * polling it. Every reload reads GetDashboard again and replaces the table's rows.
 */
using lornerex.App.Data;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;

namespace ShellPages;

/// <summary>
/// The messages of the dashboard (time, kind, text); the shell's ways in show all of them
/// (ShowAll), or only the errors (ShowErrors), warnings (ShowWarnings) or information (ShowInformation).
/// </summary>
internal class DashboardMessagesPage : global::ShellCore.MainShellPage
{
	private static readonly bbLoc title = new(nameof(title), nameof(title), bbLocalizationPriority.Default);
	private static readonly bbLoc timeLoc = new(nameof(timeLoc), nameof(timeLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc typeLoc = new(nameof(typeLoc), nameof(typeLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc textLoc = new(nameof(textLoc), nameof(textLoc), bbLocalizationPriority.Default);
	private readonly bbDataSource dataSource = new();
	/// <summary>
	/// Null means every message is loaded; otherwise only messages of this type are loaded.
	/// </summary>
	private MessageType? filter;
	/// <summary>
	/// Starts at MinValue, so the first Animate reloads unless the status time is itself MinValue.
	/// </summary>
	private DateTime lastDataChange = DateTime.MinValue;

	public DashboardMessagesPage(string c = null, uiStyle g = null) : base(c, g)
	{
		base.SetTitle(title.GetText());
		dataSource.Header.AddColumn(nameof(timeLoc)).WithCaption(timeLoc).WithWidth(ParseValue("160dip")).WithGetValue((LogMessage m) => m.Time);
		dataSource.Header.AddColumn(nameof(typeLoc)).WithCaption(typeLoc).WithWidth(ParseValue("120dip")).WithGetValue((LogMessage m) => m.Type);
		dataSource.Header.AddColumn(nameof(textLoc)).WithCaption(textLoc).WithFillWidth(true).WithGetValue((LogMessage m) => m.Text);
		// Newest messages come first until the user sorts by another column.
		dataSource.Header.Sort(nameof(timeLoc), bbDataSortDirection.Descending);
		var table = Add<uiTable>(t => t.Setup.Layout_Dock_Fill().Size_Fit());
		table.SetDataSource(dataSource);
		// Fills the table once at construction, before any Animate call.
		PrepareToShow();
	}

	public void ShowAll() => Show(null);

	public void ShowErrors() => Show(MessageType.Error);

	public void ShowWarnings() => Show(MessageType.Warning);

	public void ShowInformation() => Show(MessageType.Information);

	private void Show(MessageType? c)
	{
		// The filter is stored before reloading, so later reloads from Animate keep the same
		// filter.
		filter = c;
		PrepareToShow();
	}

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
		var messages = GetDashboard()?.Messages;
		if (messages != null)
			dataSource.Load(messages.Where(m => filter == null || m.Type == filter).ToList());
	}
}
