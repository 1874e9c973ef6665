using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Reports;
using ShellCore;

namespace lornerex.NorvaBex.App;

/// <summary>What a page asks of the form that shows it (<see cref="RequestForm.Do"/>).</summary>
internal enum FormRequest
{
  /// <summary>The data changed: every page of the form loads it again.</summary>
  Refresh,
}

/// <summary>
/// Page of the readable screens: a title, buttons in the form's tool bar, the session's API, token, dashboard and
/// watch limits, and the navigation the form offers (back, driver detail, driver messages, report).
/// </summary>
internal class uiPage : uiObject
{
  /// <summary>Colours (SKColor.Parse) of a cell value that is an error, a warning or good.</summary>
  protected const string DEFAULT_ERROR_VALUE_COLOR = "#F42D18";
  protected const string DEFAULT_WARN_VALUE_COLOR = "#FF8900";
  protected const string DEFAULT_GOOD_VALUE_COLOR = "#2E7D32";

  private string title = string.Empty;

  public uiPage(string? name = null, uiStyle? style = null) : base(name, style)
  {
    Setup.Layout_Dock_Fill().Size_Fit();
  }

  public string GetTitle() => title;

  /// <summary>Sets the title; the form shows it while the page is current.</summary>
  public void Title(string value)
  {
    title = value ?? string.Empty;
    RequestForm()?.ShowTitle(this);
  }

  protected void Caption(string value) => Title(value);

  protected void Caption(bbLoc loc) => Title(loc.GetText());

  protected void SetTitle(string value) => Title(value);

  /// <summary>The page's heading: its title.</summary>
  protected void AddHead(bbLoc loc) => Title(loc.GetText());

  /// <summary>The form that shows the page (an ancestor), or null.</summary>
  protected RequestForm? RequestForm()
  {
    for (uiObject? o = Parent; o != null; o = o.Parent)
      if (o is RequestForm form) return form;
    return null;
  }

  /// <summary>The tool bar of the form (the form adds the buttons).</summary>
  protected RequestForm? GetToolbar() => RequestForm();

  /// <summary>Going back to the page shown before, or null outside a form.</summary>
  protected PageBack? Back() => RequestForm() is { } form ? new PageBack(form) : null;

  protected API_WELMERIO_INTERFACE Core => AppState.Api;

  protected API_WELMERIO_INTERFACE GetApi() => AppState.Api;

  protected string GetToken() => AppState.AccessToken;

  protected DashBoard GetDashBoard() => AppState.Dashboard;

  /// <summary>The limits the driver and vehicle states are measured against.</summary>
  protected static WatchLimitsSettings cfgErrors => AppState.WatchLimits;

  /// <summary>Adds the page's buttons to the form's tool bar (the page is shown).</summary>
  public virtual void NavigationButtons(uiObject panel) { }

  /// <summary>Adds the page's tool bar buttons (the page is shown).</summary>
  public virtual void CreateToolbar(uiObject parent) { }

  /// <summary>The data changed (<see cref="FormRequest.Refresh"/>).</summary>
  public virtual void DataChanged() { }

  /// <summary>The page is shown again or the language changed: texts and data are set again.</summary>
  protected virtual void OnRefresh() { }

  /// <summary>The language changed: texts are set again.</summary>
  protected virtual void Localize() { }

  /// <summary>Escape: goes back to the page shown before.</summary>
  protected virtual void EscapeKey_Back() => Back()?.Do();

  internal void Refreshed() => OnRefresh();

  protected override void OnLocChanged()
  {
    base.OnLocChanged();
    Localize();
    OnRefresh();
  }

  public override void KeyPress(uiKeyInfo keyInfo, EventParams prms)
  {
    if (keyInfo.KeyCode == uiKeys.Escape)
    {
      EscapeKey_Back();
      prms.Handled = true;
      return;
    }
    base.KeyPress(keyInfo, prms);
  }

  /// <summary>Adds a button to the form's tool bar.</summary>
  public uiButton? u_button_bar_add(bbLoc caption, Action<uiButton> onClick, RES_BITMAP? image)
    => RequestForm()?.Add(caption, onClick, image);

  /// <summary>Opens the messages of a driver, within <paramref name="period"/> when given.</summary>
  public void ShowDriverMessage(string driverIdentity, (DateTime From, DateTime To)? period, string? messageIdentity)
    => RequestForm()?.ShowDriverMessages(driverIdentity, period);

  /// <summary>After <paramref name="delayMs"/>, every page of the form loads its data again.</summary>
  public async void RefreshList(int delayMs)
  {
    await Task.Delay(delayMs);
    RequestForm()?.Do(FormRequest.Refresh);
  }

  /// <summary>After <paramref name="delayMs"/>, the pages load their data again (see <see cref="RefreshList"/>).</summary>
  public void reloadData(int delayMs) => RefreshList(delayMs);

  /// <summary>Forgets the item chosen in the page's list; a page without a choice has none.</summary>
  public virtual void removeSelectedItem() { }

  /// <summary>Closes the detail shown over this page: the form goes back to it.</summary>
  public void closeDetail()
  {
    RequestForm? form = RequestForm();
    if (form?.Current != null && form.Previous == this) form.GoBack();
  }

  /// <summary>Builds the report and shows it in the form.</summary>
  public Task<bool> Print(rep_Base report) => RequestForm()?.ShowReport(report) ?? Task.FromResult(false);
}

/// <summary>Going back in a <see cref="RequestForm"/>.</summary>
internal class PageBack
{
  private readonly RequestForm form;

  internal PageBack(RequestForm form) => this.form = form;

  public void Do() => form.GoBack();
}

/// <summary>
/// The form that shows the pages: a title, a tool bar for the current page's buttons, the page, and the pages shown
/// before it (back).
/// </summary>
internal class RequestForm : uiObject
{
  private readonly uiText titleText;
  private readonly uiObject toolBar;
  private readonly uiObject content;
  private readonly Stack<uiPage> history = new();
  private uiPage? current;

  public RequestForm(string? name = null, uiStyle? style = null) : base(name, style)
  {
    Setup.Layout_Dock_Fill().Size_Fit();
    titleText = Add<uiText>(t => t.Setup.Layout_Dock_Top(uiAlign.Stretch).FontBold().Text(string.Empty));
    toolBar = Add<uiObject>(o => o.Setup.Layout_Dock_Top(uiAlign.Stretch).Width_Fit().Height_Content().Spacing("0.25h"));
    content = Add<uiObject>(o => o.Setup.Layout_Dock_Fill().Size_Fit());
  }

  public uiPage? Current => current;

  /// <summary>The page shown before the current one (back leads to it), or null.</summary>
  public uiPage? Previous => history.Count > 0 ? history.Peek() : null;

  /// <summary>Shows <paramref name="page"/>; the current page is kept for <see cref="GoBack"/>.</summary>
  public T Show<T>(T page) where T : uiPage
  {
    if (current != null) history.Push(current);
    Present(page);
    return page;
  }

  private void Present(uiPage page)
  {
    content.Clear();
    toolBar.Clear();
    current = page;
    content.Add(page);
    page.NavigationButtons(toolBar);
    page.CreateToolbar(toolBar);
    ShowTitle(page);
  }

  /// <summary>Shows the page shown before; false when there is none.</summary>
  public bool GoBack()
  {
    if (history.Count == 0) return false;
    uiPage page = history.Pop();
    Present(page);
    page.Refreshed();
    return true;
  }

  /// <summary>Shows <paramref name="header"/> as the form's header.</summary>
  public void SetContent(string header)
  {
    titleText.Text = header ?? string.Empty;
    Invalidate_Layout();
  }

  internal void ShowTitle(uiPage page)
  {
    if (page != current) return;
    titleText.Text = page.GetTitle();
    Invalidate_Layout();
  }

  /// <summary>Adds a button to the current page's tool bar.</summary>
  public uiButton Add(bbLoc caption, Action<uiButton> onClick, RES_BITMAP? image = null)
    => toolBar.Add<uiButton>(b =>
    {
      b.Setup.Layout_Flow(null, null, false, false).Caption(caption).OnClick(onClick);
      if (image != null) b.Setup.Image(image);
    });

  public uiButton Add(string caption, Action<uiButton> onClick, RES_BITMAP? image = null)
    => toolBar.Add<uiButton>(b =>
    {
      b.Setup.Layout_Flow(null, null, false, false).Caption(caption).OnClick(onClick);
      if (image != null) b.Setup.Image(image);
    });

  public uiButton AddButton(bbLoc caption, Action<uiButton> onClick, RES_BITMAP? image) => Add(caption, onClick, image);

  /// <summary>A gap between groups of tool bar buttons.</summary>
  public void Separator() => toolBar.Add<uiObject>(o => o.Setup.Layout_Flow(null, null, false, false).Width("1h").Height("1h"));

  public void Do(FormRequest request)
  {
    if (request != FormRequest.Refresh) return;
    foreach (uiPage page in history) page.DataChanged();
    current?.DataChanged();
  }

  /// <summary>Opens the detail (evaluation messages) of a driver.</summary>
  public void Open(DashBoardDriver driver) => OpenDriver(driver.Identity, driver.FullName);

  /// <summary>
  /// Opens the evaluation messages of a driver. The driver view takes no date range from outside: its date button
  /// sets one, so <paramref name="period"/> is not applied.
  /// </summary>
  public void ShowDriverMessages(string driverIdentity, (DateTime From, DateTime To)? period)
  {
    DashBoardDriver? known = AppState.Dashboard?.Drivers?.FirstOrDefault(d => d.Identity == driverIdentity);
    OpenDriver(driverIdentity, known?.FullName ?? driverIdentity);
  }

  private void OpenDriver(string identity, string name)
  {
    var view = new view_setup_driver_detail();
    Show(new uiViewPage(view));
    view.SetDriver(identity, name);
  }

  /// <summary>Builds <paramref name="report"/> for the logged-in company and shows it; false when it fails.</summary>
  public async Task<bool> ShowReport(rep_Base report)
  {
    try
    {
      var page = new ReportPage();
      page.Title(report.GetReportInfo(null).Name);
      page.SetReporter(await report.BuildToReporter(AppState.Api, AppState.AccessToken, new List<ReportParam>(), null));
      Show(page);
      return true;
    }
    catch (Exception ex)
    {
      await uiDialog_Error.Show(ex);
      return false;
    }
  }
}

/// <summary>A page that shows a built report.</summary>
internal class ReportPage : uiPage
{
  private readonly uiReportView view;

  public ReportPage(string? name = null, uiStyle? style = null) : base(name, style)
  {
    view = Add<uiReportView>(v => v.Setup.Layout_Dock_Fill().Size_Fit());
  }

  public void SetReporter(lornerex.App.ReporterEngine.Reporter reporter) => view.SetReporter(reporter);
}

/// <summary>When the data of the screens last changed (a download, archive or delete), over <see cref="AppState"/>.</summary>
internal static class ScreenDataDownload
{
  public static DateTime LastRefreshAfterDownload => AppState.LastChangeUtc;

  /// <summary>Marks the data changed; the pages see the new time and load again.</summary>
  public static void DoRefreshAfterDownload() => AppState.MarkChanged();
}
