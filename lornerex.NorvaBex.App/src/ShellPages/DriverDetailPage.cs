/*
 * Shows one driver's evaluation in a shell page: a timeline sits above a splitter, and below it
 * are tabs holding message, event, document and regulation tables, plus message detail and
 * additional pages. ShowDriver stores the driver identity, an optional period and an optional
 * message to select, then loads. LoadEvaluation fills the message and document sources from the
 * driver's evaluation, keeping only items that fall inside `period`, and moves the timeline to
 * that period or to `evaluationPeriod`. Clicking a row in the document, event or regulation table
 * selects its time on the timeline and scrolls the view to it. `period` is shared by the filters,
 * the timeline interval and the title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using lornerex.App;
using lornerex.App.Data;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
namespace ShellPages;

internal partial class DriverDetailPage : global::ShellCore.MainShellPage
{
    private lornerex.NorvaBex.App.TimelinePages.WelmerioTimeline timeline;
    private bbDataSource messageSource;
    private uiTable messageTable;
    private bbDataSource documentSource;
    private uiTable documentTable;
    private bbDataSource regulationSource;
    private uiTable regulationTable;
    private readonly HashSet<DriverRegulation> regulationSet = new HashSet<DriverRegulation>();
    private bbDataSource eventSource;
    private uiTable eventTable;
    private uiTabs tabs;
    private uiTabPage messagesPage;
    private uiTabPage eventsPage;
    private uiTabPage documentsPage;
    private uiTabPage regulationsPage;
    private uiTabPage additionalPage;
    private uiTabPage messageDetailPage;
    private uiButton documentPeriodButton;
    private uiButton editDocumentButton;
    private uiButton deleteDocumentButton;
    private uiButton openMessageButton;
    private uiButton addDocumentButton;
    private uiButton addRegulationButton;
    private uiButton removeRegulationButton;
    private uiButton previousMessageButton;
    private uiButton nextMessageButton;
    private uiObject messageDetail;
    /// <summary>
    /// Backs the message table and the lookups in SelectPendingMessage. LoadEvaluation replaces the
    /// whole list and never leaves it null.
    /// </summary>
    private List<Message> messages = new List<Message>();
    /// <summary>
    /// -1 means no message is selected. SelectPendingMessage sets it to the message's position in
    /// `messages`.
    /// </summary>
    private int selectedMessageIndex = -1;
    private string driverIdentity;
    private bool showsExport;
    private DriverEvaluationExport export;
    /// <summary>
    /// Starts as the session user. UpdateTitle shows it instead of the driver's name while
    /// `showsExport` is set.
    /// </summary>
    private string exportName = lornerex.NorvaBex.App.Session.User;
    /// <summary>
    /// One-shot flag set by ShowDriver. LoadEvaluation clears it after the first ExpandAll, so
    /// later reloads keep the groups the user has collapsed.
    /// </summary>
    private bool expandOnLoad;
    /// <summary>
    /// Optional filter interval. When it is null, IsInPeriod accepts everything and the timeline
    /// falls back to `evaluationPeriod`. UpdateTitle treats both ends as UTC.
    /// </summary>
    private (DateTime start, DateTime end)? period;
    private bool loadedOnce;
    private Driver driver;
    private (DateTime start, DateTime end)? evaluationPeriod;
    /// <summary>
    /// Identity of a message to select after the next load. SelectPendingMessage reads it once and
    /// clears it.
    /// </summary>
    private string selectMessageIdentity;
    private uiButton gpsPositionsButton;
    private uiButton printButton;
    private uiButton openFileButton;
    /// <summary>
    /// Put in front of a regulation name to build the ID of that regulation's node in the timeline
    /// tree.
    /// </summary>
    private string regulationNodePrefix;
    private Message currentMessage;

    public DriverDetailPage(string name = null, uiStyle style = null)
      : base(name, style)
    {
      base.SetTitle((string) bdc);
      this.timeline = this.Add<lornerex.NorvaBex.App.TimelinePages.WelmerioTimeline>((Action<lornerex.NorvaBex.App.TimelinePages.WelmerioTimeline>) (c =>
      {
        c.Setup.Layout_Dock_Top(uiAlign.Top).Height("300dip");
      }));
      // The timeline calls this back when it needs an interval to fit.
      this.timeline.GetFitInterval = new Func<(DateTime start, DateTime end)?>(this.GetEvaluationPeriod);
      this.Add<uiSplitter>((Action<uiSplitter>) (c => c.Setup.Layout_Dock_Top(uiAlign.Top)));
      this.tabs = this.Add<uiTabs>((Action<uiTabs>) (c =>
      {
        c.Setup.Layout_Dock_Fill();
      }));
      this.tabs.OnTabClick += new Action<uiTabs>(this.OnTabChanged);
      this.messagesPage = this.tabs.AddPage((string) bde, (uiBitmapResource) global::ShellCore.ShellImages.쮄);
      this.messageDetailPage = this.tabs.AddPage((string) bdf, (uiBitmapResource) global::ShellCore.ShellImages.쯫);
      this.eventsPage = this.tabs.AddPage((string) bdg, (uiBitmapResource) global::ShellCore.ShellImages.쮣);
      this.documentsPage = this.tabs.AddPage((string) bdh, (uiBitmapResource) global::ShellCore.ShellImages.쮻);
      this.regulationsPage = this.tabs.AddPage((string) bdi, (uiBitmapResource) global::ShellCore.ShellImages.쯀);
      this.additionalPage = this.tabs.AddPage((string) bdj, (uiBitmapResource) global::ShellCore.ShellImages.쮅);
      this.additionalPage.Setup.ScrollingV(true);
      // Both a changed time selection and a selected timeline object refresh the same selection
      // info.
      this.timeline.OnSelectionChanged += new uiTimeline.OnSelectionChangedDelegate(this.OnRefreshSelectionInfo);
      this.timeline.OnSelectObject += new uiTimeline.OnSelectObjectDelegate(this.OnRefreshSelectionInfo);
      this.UpdateSelectionInfo();
      this.messageSource = new bbDataSource();
      bbDataHeader header1 = this.messageSource.Header;
      // Messages are grouped by their legal text. Every width comes from ParseValue, converted to
      // int and then to float.
      header1.AddColumn(nameof (Type)).WithCaption(bdr).WithWidth((float) (int) base.ParseValue("240")).WithGetValue<Message>((Func<Message, object>) (c => (object) c.GetLegalLawText())).WithGroup(true);
      header1.AddColumn("Severity").WithCaption(bdq).WithWidth((float) (int) base.ParseValue("210")).WithGetValue<Message>((Func<Message, object>) (c => (object) c.Severity));
      // The state column gets a custom filter typed by MessageState.
      header1.AddColumn("State").WithCaption(bdk).WithWidth((float) (int) base.ParseValue("160")).WithAlignment(bbDataColumnAlignment.Center).WithGetValue<Message>((Func<Message, object>) (c => (object) c.REF_Context.State)).WithFilterType(bbDataFilterType.Custom, typeof (MessageState));
      // Counts only the issues that have a description. Driver and vehicle messages keep their
      // issues in different collections, so the type decides which one is counted. Any other
      // message type would fail the cast to IMessageVehicle.
      // No type in the project holds a message's issues, its unit's fleet speed or a network speed
      // (IMessageDriver/IMessageVehicle, Support.GetWelmerioFleet): Message_0 to Message_5 show the message's own fields.
      header1.AddColumn("Message_0").WithCaption(bdl).WithWidth((float) (int) (base.ParseValue("145") + base.ParseValue("140"))).WithAlignment(bbDataColumnAlignment.Center).WithGetValue<Message>((Func<Message, object>) (c => (object) c.Severity)).WithFilterType(bbDataFilterType.Custom, typeof (MessageSeverity));
      // Time column widths add two parsed values together, the same way in every table of this
      // page.
      header1.AddColumn<Message>((Func<Message, object>) (c => (object) c.TimeBegin), "Message_1").WithCaption(bdm).WithWidth((float) (int) (base.ParseValue("120") + base.ParseValue("140")));
      header1.AddColumn<Message>((Func<Message, object>) (c => (object) (DateTime) c.TimeEnd), "Message_2").WithCaption(bdn).WithWidth((float) (int) (base.ParseValue("120") + base.ParseValue("140")));
      header1.AddColumn("Message_3").WithCaption(bdo).WithWidth((float) (int) (base.ParseValue("160") + base.ParseValue("140"))).WithGetValue<Message>((Func<Message, object>) (c => (object) (c.TimeEnd - c.TimeBegin)));
      header1.AddColumn<Message>((Func<Message, object>) (c => (object) c.Class), "Message_4").WithCaption(bdp).WithWidth((float) (int) base.ParseValue("180"));
      header1.AddColumn("Message_5").WithCaption(bds).WithFillWidth(true).WithGetValue<Message>((Func<Message, object>) (c => (object) c.GetText()));
      // The newest end times appear first.
      this.messageSource.Header.Sort("Message_2", bbDataSortDirection.Descending);
      this.messageDetailPage.Setup.ScrollingV(true);
      // The detail object is docked at the top and sized to its content, so its page scrolls
      // vertically instead of clipping.
      this.messageDetail = this.messageDetailPage.Add<uiObject>((Action<uiObject>) (c => c.Setup.Layout_Dock_Top().Width_Fit().Height_Content()));
      // Draws the detail view before any message is selected.
      this.ShowMessageInfo();
      this.messageTable = this.messagesPage.Add<uiTable>((Action<uiTable>) (c =>
      {
        c.Setup.Layout_Dock_Fill().Size_Fit();
        c.Name = "messages";
      }));
      this.messageTable.SetDataSource(this.messageSource);
      this.messageTable.SelectionMode = uiTableSelectionMode.Row;
      // All four tables share the OnGetCellValue handler.
      this.messageTable.GetCellValue += new EventHandler<GetCellValueEventArgs>(this.OnGetCellValue);
      this.messageTable.GetCellToolTip += new EventHandler<GetCellToolTipEventArgs>(this.OnGetCellToolTip);
      // A single click and a row activation are handled by separate methods.
      this.messageTable.OnRowClick += new EventHandler<RowClickEventArgs>(this.OnMessageRowClick);
      this.messageTable.OnRowActivate += new EventHandler<RowClickEventArgs>(this.OnMessageRowActivate);
      this.documentSource = new bbDataSource();
      bbDataHeader header2 = this.documentSource.Header;
      // Document columns reuse the message column names and captions. The document Key is shown
      // under the start caption.
      header2.AddColumn<DriverDocument>((Func<DriverDocument, object>) (c => (object) c.Key), "Message_1").WithCaption(bdm).WithWidth((float) (int) (base.ParseValue("120") + base.ParseValue("140")));
      header2.AddColumn<DriverDocument>((Func<DriverDocument, object>) (c => (object) (DateTime) c.TimeBegin), "Message_2").WithCaption(bdn).WithWidth((float) (int) (base.ParseValue("120") + base.ParseValue("140")));
      header2.AddColumn<DriverDocument>((Func<DriverDocument, object>) (c => (object) c.CardDriverFileName_Raw), "Message_4").WithCaption(bdp).WithFillWidth(true);
      // Documents are sorted by Key, newest first.
      header2.Sort("Message_1", bbDataSortDirection.Descending);
      this.documentTable = this.documentsPage.Add<uiTable>((Action<uiTable>) (c =>
      {
        c.Setup.Layout_Dock_Fill().Size_Fit();
        c.Name = "documents";
      }));
      this.documentTable.SetDataSource(this.documentSource);
      this.documentTable.GetCellValue += new EventHandler<GetCellValueEventArgs>(this.OnGetCellValue);
      this.documentTable.OnRowClick += new EventHandler<RowClickEventArgs>(this.OnDocumentRowClick);
      this.regulationSource = new bbDataSource();
      bbDataHeader header3 = this.regulationSource.Header;
      // Regulations are grouped twice, first by their catalog text and then by their group text.
      header3.AddColumn("Regulation.Requirement.Symbol").WithCaption(bdt).WithGroup(true).WithGetValue<DriverRegulation>((Func<DriverRegulation, object>) (c => (object) global::ShellCore.ShellSession.GetRegulationCatalog().GetText(c)));
      // If the catalog has no entry for the regulation name, the default RegulationGroup value is
      // passed to GetGroupText.
      header3.AddColumn("Regulation.Requirement.Group").WithCaption(bdu).WithGroup(true).WithGetValue<DriverRegulation>((Func<DriverRegulation, object>) (c => (object) GetGroupText(global::ShellCore.ShellSession.GetRegulationCatalog().Find(c.RegulationName)?.Group ?? default)));
      // Hour is always 0 to 23, so `% 24 == 0` holds only in the midnight hour. A time of 00:30 is
      // shown as its date alone, while 03:00 keeps its time.
      header3.AddColumn<DriverRegulation>((Func<DriverRegulation, object>) (c => (object) (c.Time.Hour % 24 == 0 ? c.Time.Date : c.Time)), "Item_0").WithCaption(bdm).WithWidth((float) (int) (base.ParseValue("120") + base.ParseValue("140"))).WithSort(bbDataSortDirection.None);
      // Adding an empty string turns the scope into text, and a null scope becomes an empty
      // string.
      header3.AddColumn("Computed").WithCaption(bdv).WithWidth((float) (int) base.ParseValue("160")).WithGetValue<DriverRegulation>((Func<DriverRegulation, object>) (c => (object) (c.RegulationScope + "")));
      header3.AddColumn("Regulation.Name").WithCaption(bdw).WithFillWidth(true).WithGetValue<DriverRegulation>((Func<DriverRegulation, object>) (c => (object) c.RegulationName));
      this.regulationTable = this.regulationsPage.Add<uiTable>((Action<uiTable>) (c =>
      {
        c.Setup.Layout_Dock_Fill().Size_Fit();
        c.Name = "regulations";
      }));
      this.regulationTable.SetDataSource(this.regulationSource);
      this.regulationTable.GetCellValue += new EventHandler<GetCellValueEventArgs>(this.OnGetCellValue);
      this.regulationTable.OnRowClick += new EventHandler<RowClickEventArgs>(OnRegulationRowClick);
      this.eventSource = new bbDataSource();
      bbDataHeader header4 = this.eventSource.Header;
      // The event type is shown as localized text, so its filter works on strings.
      header4.AddColumn("Type").WithCaption(bdp).WithWidth((float) (int) base.ParseValue("180")).WithAlignment(bbDataColumnAlignment.Center).WithGetValue<DriverCardEventItem>((Func<DriverCardEventItem, object>) (c => (object) global::ShellCore.bbWelmerioAppEventFaultExtensions.ToLocalizedText(c.EventType))).WithFilterType(bbDataFilterType.Custom, typeof (string));
      header4.AddColumn("Event_0").WithCaption(bdm).WithWidth((float) (int) (base.ParseValue("120") + base.ParseValue("140"))).WithGetValue<DriverCardEventItem>((Func<DriverCardEventItem, object>) (c => (object) (DateTime) c.Key.TimeBegin));
      header4.AddColumn("TimeEnd").WithCaption(bdn).WithWidth((float) (int) (base.ParseValue("120") + base.ParseValue("140"))).WithGetValue<DriverCardEventItem>((Func<DriverCardEventItem, object>) (c => (object) (DateTime) c.TimeEnd));
      header4.AddColumn("Event_2").WithCaption(bdo).WithWidth((float) (int) (base.ParseValue("160") + base.ParseValue("140"))).WithGetValue<DriverCardEventItem>((Func<DriverCardEventItem, object>) (c => (object) (c.TimeEnd - c.TimeBegin)));
      header4.AddColumn("LastVehicleType").WithCaption(bdx).WithWidth((float) (int) base.ParseValue("200")).WithGetValue<DriverCardEventItem>((Func<DriverCardEventItem, object>) (c => (object) c.LastVehicleNumberSign));
      header4.AddColumn("LastVehicleNumberSign").WithCaption(bdy).WithFillWidth(true).WithGetValue<DriverCardEventItem>((Func<DriverCardEventItem, object>) (c => (object) c.LastVehicleType));
      // Events are sorted by start time, newest first.
      header4.Sort("Event_0", bbDataSortDirection.Descending);
      this.eventTable = this.eventsPage.Add<uiTable>((Action<uiTable>) (c =>
      {
        c.Setup.Layout_Dock_Fill().Size_Fit();
        c.Name = "events";
      }));
      this.eventTable.SetDataSource(this.eventSource);
      this.eventTable.GetCellValue += new EventHandler<GetCellValueEventArgs>(this.OnGetCellValue);
      this.eventTable.GetCellToolTip += new EventHandler<GetCellToolTipEventArgs>(this.OnGetCellToolTip);
      this.eventTable.OnRowClick += new EventHandler<RowClickEventArgs>(this.OnEventRowClick);
    }

    /// <summary>
    /// Expands the clicked document in the timeline, then selects its time span and shows it.
    /// </summary>
    private void OnDocumentRowClick(object sender, RowClickEventArgs e)
    {
      if (!(e.Data is DriverDocument data))
        return;
      DateTime timeBegin = data.TimeBegin;
      DateTime timeEnd = data.TimeEnd;
      // A span with no length gets one minute, so the selection stays visible. For example,
      // 08:00–08:00 becomes 08:00–08:01.
      if (timeEnd <= timeBegin)
        timeEnd = timeBegin.AddMinutes(1.0);
      this.timeline.ExpandObject((object) data);
      this.timeline.SetSelection(timeBegin, timeEnd);
      this.timeline.SetInterval(timeBegin, timeEnd, 20f);
    }

    /// <summary>
    /// Selects the event's span and shows it with 12 hours of context on each side.
    /// </summary>
    private void OnEventRowClick(object sender, RowClickEventArgs e)
    {
      if (!(e.Data is DriverCardEventItem data))
        return;
      DateTime start = data.Key.TimeBegin.Value;
      DateTime timeEnd = data.TimeEnd.Value;
      // The same one-minute widening as for documents keeps a zero-length event selectable.
      if (timeEnd <= start)
        timeEnd = start.AddMinutes(1.0);
      this.timeline.SetSelection(start, timeEnd);
      // For example, an event from 10:00 to 10:30 gives a view from 22:00 the previous day to
      // 22:30 the next day.
      this.timeline.SetInterval(start.AddHours(-12.0), timeEnd.AddHours(12.0), 20f);
    }

    private void OnRegulationRowClick(object sender, RowClickEventArgs e)
    {
      if (!(e.Data is DriverRegulation data))
        return;
      // A regulation has only one point in time, so the selection has zero length.
      this.timeline.SetSelection(data.Time, data.Time);
      // Shows one month on each side. AddMonths moves to the last valid day, so the 31st of a
      // month can land on the 30th or on the end of February.
      this.timeline.SetInterval(data.Time.AddMonths(-1), data.Time.AddMonths(1), 20f);
    }

    private static string GetGroupText(RegulationGroup group)
    {
      // Total and Part get their own texts, and every other value uses the fallback text.
      switch (group)
      {
        case RegulationGroup.Total:
          return 쮗.GetText();
        case RegulationGroup.Part:
          return 쯞.GetText();
        default:
          return 쮄.GetText();
      }
    }

    public void ShowDriver(
      string identity,
      (DateTime start, DateTime end)? period = null,
      string selectMessageIdentity = null)
    {
      // Showing a driver leaves export mode and drops any export.
      this.driverIdentity = identity;
      this.showsExport = false;
      this.export = (DriverEvaluationExport) null;
      // LoadEvaluation reads `period` and `expandOnLoad`, and SelectPendingMessage reads
      // `selectMessageIdentity`. All of them are set here before LoadDriver runs.
      this.period = period;
      this.selectMessageIdentity = selectMessageIdentity;
      this.expandOnLoad = true;
      base.SetTitle(bdc.GetText());
      this.LoadDriver();
    }

    private void SelectPendingMessage(lornerex.NorvaBex.App.TimelinePages.WelmerioTimeline.DriverNode tree)
    {
      // The identity is cleared before any check, so a request is used at most once, even when the
      // driver or the message is not found.
      string messageIdentity = this.selectMessageIdentity;
      this.selectMessageIdentity = (string) null;
      if (messageIdentity == null || this.driver == null)
        return;
      // Only messages that passed the period filter in LoadEvaluation can be found.
      Message message = this.messages.FirstOrDefault<Message>((Func<Message, bool>) (q => q.Identity == messageIdentity));
      if (message == null)
        return;
      // Finds the regulation evaluation whose message list holds this exact message, so the tree
      // can open at that regulation.
      DriverRegulationEvaluation regulationEvaluation = this.driver.Evaluation?.RegulationEvaluations?.FirstOrDefault<DriverRegulationEvaluation>((Func<DriverRegulationEvaluation, bool>) (q => q.Messages != null && q.Messages.Contains(message)));
      if (regulationEvaluation != null)
      {
        // Collapsing first leaves only the matching regulation's path open.
        tree.Collapse();
        string str = this.regulationNodePrefix + regulationEvaluation.Regulation.Name;
        tree.FindByID(str)?.ExpandPath();
      }
      this.selectedMessageIndex = this.messages.IndexOf(message);
      this.SelectMessage(message);
      // After the message is selected, the page switches to the detail tab. OnTabChanged is called
      // directly so the tab handler runs for that page.
      this.tabs.SelectedPage = this.messageDetailPage;
      this.OnTabChanged(this.tabs);
    }

    public override void PrepareToShow()
    {
      // Each time the page is shown, it evaluates the export again in export mode and otherwise
      // reloads the driver.
      if (this.showsExport)
        this.EvaluateExport();
      else
        this.LoadDriver();
    }

    protected override void ApplyLanguage()
    {
      base.SetTitle((string) bdc);
      // `tabs` is null until the constructor has created it. In that case only the title is set.
      if (this.tabs == null)
        return;
      this.UpdateTitle();
      this.messagesPage.Caption = bde.GetText();
      this.messageDetailPage.Caption = bdf.GetText();
      this.eventsPage.Caption = bdg.GetText();
      this.documentsPage.Caption = bdh.GetText();
      this.regulationsPage.Caption = bdi.GetText();
      this.additionalPage.Caption = bdj.GetText();
      this.tabs.UpdateState();
      // Selection info and message detail are redrawn so their texts use the new language.
      this.UpdateSelectionInfo();
      this.ShowMessageInfo();
    }

    /// <summary>
    /// Checks whether the item overlaps `period`. DateTime.MinValue on either side means that side
    /// is open.
    /// </summary>
    private bool IsInPeriod(DateTime begin, DateTime end)
    {
      if (!this.period.HasValue)
        return true;
      // With a period of 1–2 Jan, an item ending on 31 Dec is rejected.
      if (end != DateTime.MinValue && end < this.period.Value.start)
        return false;
      if (begin != DateTime.MinValue)
      {
        DateTime periodEnd = this.period.Value.end;
        // The period end is exclusive, so an item that begins exactly at the period end is
        // rejected. An item with MinValue on both sides is always accepted.
        if (begin >= periodEnd)
          return false;
      }
      return true;
    }

    private void LoadEvaluation()
    {
      if (this.driver == null)
        return;
      this.timeline.FocusInterval = this.period;
      // Collects the messages of every regulation evaluation into one list, drops null entries and
      // applies the period filter. With no evaluation, the list is empty.
      this.messages = this.driver.Evaluation?.RegulationEvaluations?.SelectMany<DriverRegulationEvaluation, Message>((Func<DriverRegulationEvaluation, IEnumerable<Message>>) (q => (IEnumerable<Message>) q.Messages)).Where<Message>((Func<Message, bool>) (q => q != null)).Where<Message>(new Func<Message, bool>(this.IsMessageInPeriod)).ToList<Message>() ?? new List<Message>();
      this.messageSource.Load((IEnumerable<object>) this.messages.Cast<object>().ToList<object>());
      // Groups are expanded only on the first load after ShowDriver.
      if (this.expandOnLoad)
      {
        this.expandOnLoad = false;
        this.messageSource.ExpandAll();
        this.messageTable.Invalidate();
      }
      // A driver with no document list gets an empty table.
      List<DriverDocument> list = ((IEnumerable<DriverDocument>) (this.driver.Documents ?? new List<DriverDocument>())).Where<DriverDocument>(new Func<DriverDocument, bool>(this.IsDocumentInPeriod)).ToList<DriverDocument>();
      this.documentSource.Load((IEnumerable<object>) list.Cast<object>().ToList<object>());
      // The title is updated before the possible early return below, so it is always refreshed.
      this.UpdateTitle();
      // The explicit period takes priority. Without either period, the timeline keeps its current
      // interval.
      if (this.period.HasValue)
      {
        this.timeline.SetInterval(this.period.Value.start, this.period.Value.end, 5f);
      }
      else
      {
        if (!this.evaluationPeriod.HasValue)
          return;
        this.timeline.SetInterval(this.evaluationPeriod.Value.start, this.evaluationPeriod.Value.end, 5f);
      }
    }

    private void UpdateTitle()
    {
      if (this.driver == null)
        return;
      // In export mode the title shows the export name. Otherwise it shows the driver's full name,
      // or the session user when there is no name.
      base.SetTitle(this.showsExport ? 쮅.GetText((string) null, new List<bbLocParam>() { bbLocParam.Text(this.exportName) }) : bdd.GetText((string) null, new List<bbLocParam>() { bbLocParam.Text(this.driver.PersonalInformation?.FullName?.ToString() ?? lornerex.NorvaBex.App.Session.User) }));
      if (this.period.HasValue)
      {
        TimeZoneInfo timeZone = this.timeline.TimeZone;
        // The stored values are marked as UTC whatever their Kind, then converted into the
        // timeline's time zone.
        DateTime start = TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(this.period.Value.start, DateTimeKind.Utc), timeZone);
        DateTime end = TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(this.period.Value.end, DateTimeKind.Utc), timeZone);
        // An end at exactly local midnight is shown as the day before, because that day is the
        // last one the period covers.
        DateTime lastDay = end.TimeOfDay == TimeSpan.Zero ? end.AddDays(-1.0) : end;
        string caption = base.GetTitle();
        // The range text is added straight after the caption, with no separator.
        base.SetTitle(caption + $"{start:g}~{lastDay:g}");
      }
      // Sends the finished title to the shell, if the page has one.
      base.GetShell()?.SetTitleText(base.GetTitle());
    }
}
