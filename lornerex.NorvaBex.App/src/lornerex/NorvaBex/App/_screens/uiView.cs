using lornerex.App.Localization;
using lornerex.App;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.API.Localization;
using lornerex.NorvaBex.App.Module.Driver._edit;
using SkiaSharp;
using ShellCore;

namespace lornerex.NorvaBex.App;

/// <summary>A one-time filter a driver view applies to the messages it loads.</summary>
internal enum DriverDetailFilter
{
  None,
  /// <summary>Only the driver-calendar findings.</summary>
  CalendarProblems,
}

/// <summary>
/// A view shown inside a page (<see cref="uiViewPage"/>): a title the page shows, the page's tool bar, the session's
/// API and token.
/// </summary>
internal class uiView : uiObject
{
  private string title = string.Empty;

  public uiView(string? name = null, uiStyle? style = null) : base(name, style)
  {
    Setup.Layout_Dock_Fill().Size_Fit();
  }

  protected string Title() => title;

  protected void Title(string value) => title = value ?? string.Empty;

  /// <summary>The page that shows the view (an ancestor), or null.</summary>
  protected uiPage? Page()
  {
    for (uiObject? o = Parent; o != null; o = o.Parent)
      if (o is uiPage page) return page;
    return null;
  }

  protected API_WELMERIO_INTERFACE GetApiClient() => AppState.Api;

  protected string GetApiToken() => AppState.AccessToken;

  internal string ViewTitle => title;

  /// <summary>The data changed: the view loads it again.</summary>
  public virtual void u_load() { }

  /// <summary>The language changed: titles, side bar and content are set again.</summary>
  protected virtual void u_page_command_buttons() { }

  /// <summary>Adds the view's buttons to the page's tool bar.</summary>
  public virtual void u_page_buttons(uiObject panel) { }

  protected override void OnLocChanged()
  {
    base.OnLocChanged();
    u_page_command_buttons();
  }
}

/// <summary>A page that shows one <see cref="uiView"/>.</summary>
internal class uiViewPage : uiPage
{
  private readonly uiView view;

  public uiViewPage(uiView view, string? name = null, uiStyle? style = null) : base(name, style)
  {
    this.view = view;
    Add(view);
    Title(view.ViewTitle);
  }

  public override void NavigationButtons(uiObject panel) => view.u_page_buttons(panel);

  public override void DataChanged() => view.u_load();
}

/// <summary>The drivers the screens show come from the dashboard; after a change it is loaded again.</summary>
internal static class DriverCache
{
  public static void Invalidate() => bbDashBoard.Reload();
}

/// <summary>Colours and the summary line of the driver views.</summary>
internal static class ViewStyles
{
  public static readonly SKColor ColorGroupTitle = SKColor.Parse("#5E7381");
  public static readonly SKColor ColorProblem = SKColor.Parse("#F42D18");

  /// <summary>A summary line at the top of <paramref name="parent"/>, in <paramref name="color"/> when given.</summary>
  public static uiText AddSummary(uiObject parent, string text, SKColor? color, bool bold)
    => parent.Add<uiText>(t =>
    {
      t.Setup.Layout_Dock_Top(uiAlign.Stretch).Height_Content().Text(text);
      if (color is SKColor c) t.Setup.ColorForeground(c);
      if (bold) t.Setup.FontBold();
    });
}

/// <summary>Names of message classes and severities.</summary>
internal static class MessageLabels
{
  public static string Format(MessageClass messageClass) => locMessageClasses.GetText(messageClass);

  public static string Format(MessageSeverity severity)
    => new bbLoc("MessageSeverity." + severity, severity.ToString(), bbLocalizationPriority.Normal).GetText();
}

/// <summary>The driver document dialog as the driver views call it (over <see cref="DialogEdit"/>).</summary>
internal static class uiDialog_DriverDocument
{
  /// <summary>A new document; the flag is the dialog's transfer tick (print it with the driver's data).</summary>
  public static Task<(DriverDocument? Result, bool IsTransferred)> Show(DriverDocument? document) => DialogEdit.DialogToAdd(document);

  /// <summary>Asks when the document reaches into the driver's undocumented period.</summary>
  public static Task<bool> Confirm(Driver? driver, DriverDocument document) => DialogEdit.AskForConflict_UndocumentedPeriod(driver, document);
}

/// <summary>What the buttons of a message card do.</summary>
internal class MessageCardActions
{
  public Action<Message>? OpenDay { get; set; }
  public Func<Message, Task>? CreateDocument { get; set; }
  public Func<Message, uiControlText, Task>? Check { get; set; }
  public Func<Message, Task>? Reopen { get; set; }
  public Func<Message, uiControlText, Task>? SaveComment { get; set; }
}

/// <summary>
/// A message as a card: time, class and severity, text, the comment and the buttons (day, document, check or reopen,
/// save comment).
/// </summary>
internal static class uiMessageCard
{
  private static readonly bbLoc locDay = new("uiMessageCard.Day", "Day", bbLocalizationPriority.Normal);
  private static readonly bbLoc locDocument = new("uiMessageCard.Document", "Document", bbLocalizationPriority.Normal);
  private static readonly bbLoc locCheck = new("uiMessageCard.Check", "Checked", bbLocalizationPriority.Normal);
  private static readonly bbLoc locReopen = new("uiMessageCard.Reopen", "Reopen", bbLocalizationPriority.Normal);
  private static readonly bbLoc locSaveComment = new("uiMessageCard.SaveComment", "Save comment", bbLocalizationPriority.Normal);
  private static readonly bbLoc locComment = new("uiMessageCard.Comment", "Comment", bbLocalizationPriority.Normal);

  public static uiObject Add(uiObject parent, Message message, MessageCardActions actions)
  {
    bool isChecked = (message.REF_Context?.State ?? MessageState.REF_New) == MessageState.REF_Checked;
    return parent.Add<uiObject>(card =>
    {
      card.Setup.Layout_Dock_Top(uiAlign.Stretch).Width_Fit().Height_Content().Padding("0.5h").Spacing("0.25h")
          .Border(card.Theme.Color_WindowBorder, card.Theme.Window_BorderWidth);
      card.Add<uiText>(t => t.Setup.Layout_Dock_Top(uiAlign.Stretch).Height_Content().FontBold()
          .Text(FormatTime(message) + " · " + MessageLabels.Format(message.Class) + " · " + MessageLabels.Format(message.Severity)));
      card.Add<uiText>(t => t.Setup.Layout_Dock_Top(uiAlign.Stretch).Height_Content().Wrap(true).Text(message.GetText()));
      uiControlText comment = card.Add<uiControlText>(c => c.Setup.Layout_Dock_Top(uiAlign.Stretch)
          .Caption(locComment).Value(message.REF_Context?.Comment ?? string.Empty).IsReadOnly(isChecked));
      card.Add<uiObject>(bar =>
      {
        bar.Setup.Layout_Dock_Top(uiAlign.Stretch).Width_Fit().Height_Content().Spacing("0.25h");
        AddButton(bar, locDay, actions.OpenDay == null ? null : _ => actions.OpenDay(message));
        AddButton(bar, locDocument, actions.CreateDocument == null ? null : async _ => await actions.CreateDocument(message));
        if (isChecked)
          AddButton(bar, locReopen, actions.Reopen == null ? null : async _ => await actions.Reopen(message));
        else
        {
          AddButton(bar, locSaveComment, actions.SaveComment == null ? null : async _ => await actions.SaveComment(message, comment));
          if (!message.IsDynamic)
            AddButton(bar, locCheck, actions.Check == null ? null : async _ => await actions.Check(message, comment));
        }
      });
    });
  }

  private static void AddButton(uiObject bar, bbLoc caption, Action<uiButton>? onClick)
  {
    if (onClick == null) return;
    bar.Add<uiButton>(b => b.Setup.Layout_Flow(null, null, false, false).Caption(caption).OnClick(onClick));
  }

  private static string FormatTime(Message message)
  {
    TimeZoneInfo tz = lornerex.App.bbApp.Loc.TimeZone;
    string Local(DateTime t) => TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(t, DateTimeKind.Utc), tz).ToString(bbTimeZones.DisplayFormat);
    if (message.TimeBegin == DateTime.MinValue) return string.Empty;
    return message.TimeEnd == DateTime.MinValue ? Local(message.TimeBegin) : Local(message.TimeBegin) + " – " + Local(message.TimeEnd);
  }
}
