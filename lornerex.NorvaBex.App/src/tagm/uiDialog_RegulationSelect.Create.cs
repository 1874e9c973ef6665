using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.API.Localization;

namespace tagm;

/// <summary>The constructor of the regulation dialog (rows from the catalog, then the UI).</summary>
internal partial class uiDialog_RegulationSelect
{
  /// <summary>
  /// One row per regulation of the catalog; regulations of another group than <paramref name="group"/> carry
  /// the warning flag. The country of the current regulation is the study nation, listed first.
  /// </summary>
  private uiDialog_RegulationSelect(
    RegulationInfo[] catalog,
    RegulationGroup group,
    string? currentRegulationName,
    IReadOnlyList<(string Value, string Caption)> options,
    string? titlePrefix)
    : base(string.IsNullOrEmpty(titlePrefix) ? Loc_Title.GetText() : titlePrefix + " " + Loc_Title.GetText(), position: null, size: null)
  {
    string studyNation = catalog.FirstOrDefault(reg => reg.Name == currentRegulationName)?.CountryCode ?? string.Empty;

    _rows = catalog.Select(reg => new RegulationRow
    {
      Warning = reg.Group != group,
      Flag = CreateFlag(reg.CountryCode, studyNation),
      Name = reg.Name,
      Caption = locMessages.LocalizeNormName(reg.Name),
      Description = reg.Description,
      Hint = reg.Description,
    }).ToList();

    LoadUI(options);
    Load_Search();

    if (currentRegulationName != null)
      _grdList!.SelectData<RegulationRow>(row => row.Name == currentRegulationName);
  }
}
