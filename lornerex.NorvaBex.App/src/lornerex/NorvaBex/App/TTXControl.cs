using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.App.Framework;

namespace lornerex.NorvaBex.App;

/// <summary>
/// A file page (<see cref="PageBase"/>) under the names the vehicle downloads list uses: its title, its host
/// (<c>_vth</c>), API (<c>_conn</c>) and token, its tool panel, data load and texts.
/// </summary>
internal class TTXControl : PageBase
{
  public TTXControl(string? name = null, uiStyle? style = null) : base(name, style)
  {
  }

  /// <summary>The main page that shows this one.</summary>
  protected MainPage? _vth => GetMainPage();

  protected API_WELMERIO_INTERFACE? _conn => GetDriverClient();

  protected string Token() => GetAccessToken();

  protected void Set_Text(bbLoc title) => Title(title.GetText());

  protected void Set_Text(string title) => Title(title);

  public override void BuildToolPanel(uiObject panel) => Set_ActionPanel(panel);

  public override void LoadData() => Get_Data();

  protected override void OnInvalidated() => Page_Localizate();

  /// <summary>Adds the page's buttons to the host's tool bar.</summary>
  public virtual void Set_ActionPanel(uiObject panel) { }

  /// <summary>Loads the page's data again.</summary>
  public virtual void Get_Data() { }

  /// <summary>Sets the texts again (language change).</summary>
  protected virtual void Page_Localizate() { }
}

/// <summary>Widths of the vehicle downloads list's columns (theme size strings).</summary>
internal static class dim
{
  internal const string File_Name = "12x";
  internal const string GPS_Stamp = "16x";
}
