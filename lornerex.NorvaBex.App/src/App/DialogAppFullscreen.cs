using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.API.Localization;
using lornerex.NorvaBex.App;

namespace App;

/// <summary>
/// A full-screen detail shown in the form (<see cref="RequestForm"/>) over the list page that opened it
/// (<see cref="browsePage"/>): its caption, the session's API and token, and its texts on a language change.
/// </summary>
internal class DialogAppFullscreen : uiPage
{
  public DialogAppFullscreen(string? caption = null, uiStyle? style = null) : base(null, style)
  {
    if (caption != null) Title(caption);
  }

  protected API_WELMERIO_INTERFACE api() => GetApi();

  protected string getToken() => GetToken();

  /// <summary>The list page the detail was opened from (the page before it in the form), or null.</summary>
  protected uiPage? browsePage() => RequestForm()?.Previous;

  protected override void Localize() => OnLocalizationChanged();

  /// <summary>The language changed: texts are set again.</summary>
  protected virtual void OnLocalizationChanged() { }
}

/// <summary>Builds an edit page of captioned groups and a row of buttons (see <see cref="FormBuilder"/>).</summary>
internal class UIEditHelper : FormBuilder
{
  public UIEditHelper(uiObject owner) : base(owner)
  {
  }

  public bbDialogBuilderPanel AddGroupPanel(bbLoc caption, bbLoc? hint = null) => AddSection(caption, hint, false, false);
}

/// <summary>A choice of one regulation of a group under the names the driver edit page uses (see <see cref="RegulationListBox"/>).</summary>
internal class RegulationComboLogic : RegulationListBox
{
  public RegulationComboLogic(bbDialogBuilderPanel panel, bbLoc caption, RegulationGroup group) : base(panel, caption, group)
  {
  }

  public void UpdateRegulationInfos(RegulationInfo[] regulations) => SetCatalog(regulations);

  public string? CountryCode
  {
    get => Country;
    set => Country = value;
  }

  public List<(string Value, string Caption)> ItemsAdditional => Entries;

  public void UpdateItems() => RebuildItems();

  /// <summary>The chosen regulation's name.</summary>
  public string? CustomSetItem
  {
    get => Value;
    set => Value = value;
  }
}

/// <summary>The main window's data filter: after a change the pages load the current data again.</summary>
internal static class MWA
{
  public static void UpdateFilterForLoadCurrentData() => ScreenDataDownload.DoRefreshAfterDownload();
}
