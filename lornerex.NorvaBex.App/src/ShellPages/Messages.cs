/*
 * Renders one Message into a container. It adds the message text, then a record list of class,
 * severity, state, begin, end, duration, legal reference and comment, then one action line per
 * non-null callback in InfoTableInfo. Rows for unset times or an empty comment are skipped, so the
 * list length varies from message to message. The caller chooses which actions exist by filling
 * InfoTableInfo before calling FillRows.
 */
using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;

namespace ShellPages;

/// <summary>
/// The detail rows of one message on the message page (DriverDetailPage.ShowMessageInfo): text, class, severity,
/// state, period, legal reference and comment, and the actions the page allows on it.
/// </summary>
internal static class Messages
{
	/// <summary>The actions offered under the rows; an action left null is not offered.</summary>
	internal class InfoTableInfo
	{
		/// <summary>
		/// Each callback receives the message being shown.
		/// </summary>
		public Func<Message, Task> ArchiveAsync;
		public Func<Message, Task> EditAsync;
		public Func<Message, Task> RestoreAsync;
		public Func<Message, Task> AnonymizeAsync;
	}

	private static readonly bbLoc classLoc = new(nameof(classLoc), nameof(classLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc severityLoc = new(nameof(severityLoc), nameof(severityLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc stateLoc = new(nameof(stateLoc), nameof(stateLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc beginLoc = new(nameof(beginLoc), nameof(beginLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc endLoc = new(nameof(endLoc), nameof(endLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc durationLoc = new(nameof(durationLoc), nameof(durationLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc legalLoc = new(nameof(legalLoc), nameof(legalLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc commentLoc = new(nameof(commentLoc), nameof(commentLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc archiveLoc = new(nameof(archiveLoc), nameof(archiveLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc editLoc = new(nameof(editLoc), nameof(editLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc restoreLoc = new(nameof(restoreLoc), nameof(restoreLoc), bbLocalizationPriority.Default);
	private static readonly bbLoc anonymizeLoc = new(nameof(anonymizeLoc), nameof(anonymizeLoc), bbLocalizationPriority.Default);

	public static void FillRows(uiObject c, Message m, InfoTableInfo ti)
	{
		global::쯒.쯨.AddTextLine(c, m.GetText(), null, true);
		var rows = global::쯒.쯨.AddRecordList(c);
		global::쯒.쯨.AddLabelValue(rows, classLoc.GetText(), DriverDetailPage.GetLocText(m.Class));
		global::쯒.쯨.AddLabelValue(rows, severityLoc.GetText(), DriverDetailPage.GetLocText(m.Severity));
		// A message with no REF_Context shows the text for the default state value.
		global::쯒.쯨.AddLabelValue(rows, stateLoc.GetText(), DriverDetailPage.GetLocText(m.REF_Context?.State ?? default));
		if (global::쯒.쯨.IsSet(m.TimeBegin))
			global::쯒.쯨.AddLabelValue(rows, beginLoc.GetText(), m.TimeBegin.ToLocalTime().ToString("g"));
		if (global::쯒.쯨.IsSet(m.TimeEnd))
			global::쯒.쯨.AddLabelValue(rows, endLoc.GetText(), m.TimeEnd.ToLocalTime().ToString("g"));
		// Duration appears only when both ends are set. For example, a begin of 08:00 and an end
		// of 17:30 give a 9 hour 30 minute span, which is passed to ToSmartString as it stands.
		if (global::쯒.쯨.IsSet(m.TimeBegin) && global::쯒.쯨.IsSet(m.TimeEnd))
			global::쯒.쯨.AddLabelValue(rows, durationLoc.GetText(), (m.TimeEnd - m.TimeBegin).ToSmartString(true, 72, false));
		global::쯒.쯨.AddLabelValue(rows, legalLoc.GetText(), m.GetLegalReferenceText());
		// The null-conditional guards a missing REF_Context, so the next line runs only when both
		// the context and a non-empty comment exist.
		if (!string.IsNullOrEmpty(m.REF_Context?.Comment))
			global::쯒.쯨.AddLabelValue(rows, commentLoc.GetText(), m.REF_Context.Comment);
		// Actions are added after the rows, always in this order: archive, edit, restore,
		// anonymize.
		Action(c, archiveLoc, ti.ArchiveAsync, m);
		Action(c, editLoc, ti.EditAsync, m);
		Action(c, restoreLoc, ti.RestoreAsync, m);
		Action(c, anonymizeLoc, ti.AnonymizeAsync, m);
	}

	private static void Action(uiObject c, bbLoc caption, Func<Message, Task> action, Message m)
	{
		// The handler awaits the action, so its Task is observed by the async lambda rather than
		// discarded.
		if (action != null)
			global::쯒.쯨.쯒(c, caption.GetText(), async _ => await action(m), false);
	}
}
