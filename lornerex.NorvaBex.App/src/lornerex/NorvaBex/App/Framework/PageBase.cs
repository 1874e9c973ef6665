using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.App.Pages;
using SkiaSharp;
using ShellCore;

namespace lornerex.NorvaBex.App.Framework;

/// <summary>What a page shows again after <see cref="MainPage.Invalidate"/>.</summary>
[Flags]
internal enum PageInvalidates
{
  None = 0,
  /// <summary>Texts and panels (<see cref="PageBase.OnInvalidated"/>).</summary>
  View = 1,
  /// <summary>The data, loaded again (<see cref="PageBase.LoadData"/>).</summary>
  Data = 2,
}

/// <summary>
/// Page of the file pages: a title, the session's API and token, and the main page that hosts it (its tool bar,
/// navigation to the detail pages).
/// </summary>
internal class PageBase : uiObject
{
  private string title = string.Empty;

  public PageBase(string? id = null, uiStyle? style = null) : base(id, style)
  {
  }

  /// <summary>The page's title; the main page shows it.</summary>
  public string GetTitle() => title;

  protected void Title(string value)
  {
    title = value ?? string.Empty;
    GetMainPage()?.ShowTitle(this);
  }

  /// <summary>The main page that shows this page (an ancestor), or null.</summary>
  protected MainPage? GetMainPage()
  {
    for (uiObject? o = Parent; o != null; o = o.Parent)
      if (o is MainPage main) return main;
    return null;
  }

  /// <summary>What a page shows again after its subject changed: view and data.</summary>
  protected static PageInvalidates GetRefreshDataInvalidates() => PageInvalidates.View | PageInvalidates.Data;

  protected API_WELMERIO_INTERFACE? GetDriverClient() => AppState.Api;

  protected string GetAccessToken() => AppState.AccessToken;

  /// <summary>Adds the page's buttons to the main page's tool bar.</summary>
  public virtual void BuildToolPanel(uiObject panel) { }

  /// <summary>Loads the page's data again.</summary>
  public virtual void LoadData() { }

  /// <summary>Shows texts and panels again (language change, new subject).</summary>
  protected virtual void OnInvalidated() { }

  internal void Invalidated() => OnInvalidated();

  protected override void OnLocChanged()
  {
    base.OnLocChanged();
    OnInvalidated();
  }
}

/// <summary>
/// Hosts the file pages: a title, a tool bar for the current page's buttons and the page itself; opens the
/// detail page of a file.
/// </summary>
internal class MainPage : uiObject
{
  private readonly uiText titleText;
  private readonly uiObject toolBar;
  private readonly uiObject content;
  private PageBase? current;

  public MainPage(string? id = null, uiStyle? style = null) : base(id, style)
  {
    Setup.Layout_Dock_Fill().Size_Fit();
    titleText = Add<uiText>(t => t.Setup.Layout_Dock_Top(uiAlign.Stretch).FontBold().Text(string.Empty));
    toolBar = Add<uiObject>(o => o.Setup.Layout_Dock_Top(uiAlign.Stretch).Width_Fit().Height_Content().Spacing("0.25h"));
    content = Add<uiObject>(o => o.Setup.Layout_Dock_Fill().Size_Fit());
  }

  /// <summary>Shows <paramref name="page"/> in place of the current page, with its tool bar.</summary>
  public T Show<T>(T page) where T : PageBase
  {
    content.Clear();
    toolBar.Clear();
    current = page;
    content.Add(page);
    page.BuildToolPanel(toolBar);
    ShowTitle(page);
    return page;
  }

  internal void ShowTitle(PageBase page)
  {
    if (page != current) return;
    titleText.Text = page.GetTitle();
    Invalidate_Layout();
  }

  /// <summary>Adds a button to the current page's tool bar.</summary>
  public uiButton AddViewButton(bbLoc caption, Action<uiButton> onClick)
    => toolBar.Add<uiButton>(b => b.Setup.Layout_Flow(null, null, false, false).Caption(caption).OnClick(onClick));

  /// <summary>Shows the current page again: its view, and its data when asked.</summary>
  public void Invalidate(PageInvalidates what)
  {
    if (current == null) return;
    if (what.HasFlag(PageInvalidates.View)) current.Invalidated();
    if (what.HasFlag(PageInvalidates.Data)) current.LoadData();
    Invalidate_Layout();
  }

  /// <summary>Adds a button to the current page's tool bar.</summary>
  public uiButton AddButton(bbLoc caption, Action<uiButton> onClick, RES_BITMAP? image)
  {
    uiButton button = AddViewButton(caption, onClick);
    if (image != null) button.Setup.Image(image);
    return button;
  }

  /// <summary>Builds the tool bar of <paramref name="page"/> again (its subject changed).</summary>
  public void Set_ActionPanel(PageBase page)
  {
    if (page != current) return;
    toolBar.Clear();
    page.BuildToolPanel(toolBar);
  }

  /// <summary>Opens the detail page of a vehicle's downloaded file (see <see cref="Open(string, VehicleDownloadFileInfo)"/>).</summary>
  public void OnShowWeb(string vehicleIdentity, VehicleDownloadFileInfo file) => Open(vehicleIdentity, file);

  /// <summary>After <paramref name="delayMs"/>, the current page loads its data again.</summary>
  public async void Advance(int delayMs)
  {
    await Task.Delay(delayMs);
    Invalidate(PageInvalidates.Data);
  }

  /// <summary>Builds the report and shows it in a window; completes when the window closes.</summary>
  public async Task Print(lornerex.NorvaBex.Reports.rep_Base report)
  {
    var reporter = await report.BuildToReporter(AppState.Api, AppState.AccessToken, new List<ReportParam>(), null);
    var dialog = new uiDialog_Window();
    dialog.Setup.Caption(report.GetReportInfo(null).Name);
    dialog.WindowControl.Setup.Width_Fit().Height_Fit();
    dialog.Content.Add<uiReportView>(v => { v.Setup.Layout_Dock_Fill().Size_Fit(); v.SetReporter(reporter); });
    await uiEngine.Root.ShowDialog(dialog);
  }

  /// <summary>Opens the detail page of a driver's downloaded file.</summary>
  public void Open(string driverIdentity, DriverDownloadFileInfo file)
    => Show(new DriverDownloadFileDetailPage()).SetFileInfo(driverIdentity, file);

  /// <summary>Opens the detail page of a vehicle's downloaded file.</summary>
  public void Open(string vehicleIdentity, VehicleDownloadFileInfo file)
    => Show(new DriverDownloadFileDetailPage()).SetFileInfo(vehicleIdentity, file);
}

/// <summary>Label/value rows of the page panels.</summary>
internal static class PageExtensions
{
  /// <summary>Colour of a value that failed a check.</summary>
  internal static readonly SKColor WarningColor = SKColors.OrangeRed;

  /// <summary>Adds a panel for label/value rows (<see cref="Property(uiObject, string, string)"/>).</summary>
  internal static uiObject AddPropertyPanel(this uiObject page)
    => page.Add<uiObject>(o => o.Setup.Layout_Dock_Top(uiAlign.Stretch).Width_Fit().Height_Content().Padding("0.5h").Spacing("0.25h"));

  /// <summary>A row "label: value".</summary>
  internal static void Property(this uiObject panel, string label, string value)
  {
    panel.Add<uiObject>(row =>
    {
      row.Setup.Layout_Dock_Top(uiAlign.Stretch).Width_Fit().Height_Content();
      row.Add<uiText>(t => t.Setup.Layout_Dock_Left().Width("20x").Height_Content().FontBold().Text(label));
      row.Add<uiText>(t => t.Setup.Layout_Dock_Fill().Height_Content().Text(value ?? string.Empty));
    });
  }

  /// <summary>A row of one text in <paramref name="color"/>; <paramref name="bold"/> sets the weight.</summary>
  internal static void Property(this uiObject panel, string text, SKColor color, bool bold)
  {
    panel.Add<uiText>(t =>
    {
      t.Setup.Layout_Dock_Top(uiAlign.Stretch).Height_Content().Text(text).ColorForeground(color);
      if (bold) t.Setup.FontBold();
    });
  }
}
