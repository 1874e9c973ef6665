/*
 * Lets the user pick one value, either by confirming a row in a grouped, searchable table of
 * regulations or by pressing one of the extra option buttons added to the bottom bar. Show builds
 * the dialog, awaits it and returns _result, which only Confirm writes. LoadUI creates the search
 * box, the table columns and the hint panel. Load_Search reloads the table from _rows, filtered by
 * the search text, and a change of selection updates the hint panel. Rows are grouped by RowFlag,
 * whose sort order CreateFlag assigns.
 */
using lornerex.App.Data;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.API.Localization;

namespace tagm;

/// <summary>Dialog pro výběr předpisu.</summary>
internal partial class uiDialog_RegulationSelect : uiDialogWindow
{
  /// <summary>
  /// Zobrazí dialog a vrátí hodnotu potvrzenou vybraným řádkem nebo tlačítkem volby. Zrušení vrátí null.
  /// </summary>
  /// <param name="catalog">Katalog načtených předpisů.</param>
  /// <param name="group">Skupina předpisů.</param>
  /// <param name="currentRegulationName">Název již vloženého předpisu.</param>
  /// <param name="options">Další volby zobrazené jako tlačítka ve spodní liště.</param>
  /// <param name="titlePrefix">Volitelný prefix titulku.</param>
  /// <returns>Potvrzená hodnota; null při zrušení.</returns>
  public static async Task<string?> Show(
    RegulationInfo[] catalog,
    RegulationGroup group,
    string? currentRegulationName,
    IReadOnlyList<(string Value, string Caption)> options,
    string? titlePrefix)
  {
    uiDialog_RegulationSelect dialog = new uiDialog_RegulationSelect(catalog, group, currentRegulationName, options, titlePrefix);

    // Acceptance happens only through Confirm, so a true result means _result holds either an
    // option Value or the Name of the selected row; otherwise null is returned.
    if (await uiDialogWindow.Show(dialog))
    {
      return dialog._result;
    }

    return null;
  }

  #region helpers

  /// <summary>
  /// Full, unfiltered list of rows. Load_Search always filters from this list rather than from the
  /// data source, so clearing the search brings back every row.
  /// </summary>
  private readonly List<RegulationRow> _rows;

  /// <summary>Skupina řádku v tabulce a její pořadí.</summary>
  private sealed class RowFlag : IComparable
  {
    public int Order;

    public string Text = string.Empty;

    /// <inheritdoc/>
    public int CompareTo(object? obj)
    {
      RowFlag second = (RowFlag)obj!;

      int compare = Order.CompareTo(second.Order);
      if (compare == 0)
      {
        return string.Compare(Text, second.Text, StringComparison.CurrentCulture);
      }

      return compare;
    }

    public override string ToString()
    {
      return Text;
    }
  }

  /// <summary>Řádek tabulky předpisů.</summary>
  private sealed class RegulationRow
  {
    /// <summary>
    /// Warning drives both the warning icon in the flag column and the tooltip shown over it.
    /// </summary>
    public bool Warning;
    public RowFlag? Flag;
    /// <summary>
    /// Name is the value returned on confirmation, while Caption is what the Name column shows and
    /// what the search matches against.
    /// </summary>
    public string Name = string.Empty;
    public string Caption = string.Empty;
    public string Description = string.Empty;
    public string Hint = string.Empty;
  }

  #endregion

  #region Naplneni dat

  /// <summary>
  /// Order sets the position of each group: the study nation gets 0, a nation equal to
  /// API.Languages.CurrentLCID gets 1, any other nation gets 2, and an empty nation gets 3.
  /// </summary>
  private static RowFlag CreateFlag(string nation, string studyNation)
  {
    if (string.IsNullOrEmpty(nation))
    {
      RowFlag empty = new RowFlag
      {
        Order = 3,
        Text = Loc_Flag_Empty.GetText(),
      };
      return empty;
    }
    else if (nation == API.Languages.CurrentLCID)
    {
      RowFlag manufacturer = new RowFlag
      {
        Order = 1,
        Text = Loc_FlagContextMenu_This_Manufacturer.GetText(),
      };
      return manufacturer;
    }

    // The raw nation code is used as the text when the lookup finds nothing or returns empty text.
    string? nationName = locNations.GetByAlpha2(nation)?.GetText();

    RowFlag other = new RowFlag
    {
      Order = nation == studyNation ? 0 : 2,
      Text = string.IsNullOrEmpty(nationName) ? nation : nationName,
    };
    return other;
  }

  #endregion

  #region UI

  private const string Column_Group = "Group";
  private const string Column_Name = "Name";
  /// <summary>
  /// This column name is the key string of Loc_Column_Flag, and grdList_GetCellToolTip matches the
  /// column by this name.
  /// </summary>
  private const string Column_Flag = nameof(Loc_Column_Flag);
  private const string Column_Description = "Description";

  /// <summary>
  /// Sizes and margins are kept as strings, and numeric widths are obtained from them through
  /// ParseValue.
  /// </summary>
  private const string Size_ColumnName = "250";
  private const string Size_Icon = "16";
  private const string Size_IconPadding = "8";
  private const string Size_TableWidth = "800";
  private const string Margin_Hint = "4";
  private const string Margin_Search = "4";

  private uiControlText? _edtSearch;
  private uiTable? _grdList;
  private bbDataSource? _dataSource;
  private uiHintPanel? _hintPanel;
  private string? _result;

  private void LoadUI(IReadOnlyList<(string Value, string Caption)> options)
  {
    // Each option button is moved to the next index, starting at 0, so the options come first in
    // the bottom bar and keep the order given.
    int index = 0;
    foreach ((string Value, string Caption) option in options)
    {
      string value = option.Value;
      uiButton button = BottomMenu.Add<uiButton>(btn =>
          btn.Setup.Layout_Flow(uiAlign.Center, null, false, false)
                   .Caption(option.Caption)
                   .OnClick(_ => Confirm(value)));
      BottomMenu.Children.Move(button, index++);
    }
    BottomMenu.Invalidate_Children();

    _edtSearch = Content.Add<uiControlText>(edt =>
        edt.Setup.Layout_Dock_Top().Width_Fit().Margin(Margin_Search).Hint(Loc_EdtSearch_Hint));
    _edtSearch.OnValueChanged += edtSearch_ValueChanged;

    _dataSource = new bbDataSource();
    bbDataHeader header = _dataSource.Header;
    // The group column gets no caption, and it groups rows by their RowFlag in ascending order
    // through RowFlag.CompareTo.
    header.AddColumn(Column_Group, null)
          .WithGetValue<RegulationRow>(row => row.Flag!)
          .WithSort(bbDataSortDirection.Ascending)
          .WithGroup(true);
    header.AddColumn(Column_Name, null)
          .WithCaption(Loc_Column_Name)
          .WithWidth(ParseValue(Size_ColumnName))
          .WithGetValue<RegulationRow>(row => row.Caption);
    header.AddColumn(Column_Flag, null)
          .WithCaption(Loc_Column_Flag)
          .WithWidth((int)(ParseValue(Size_Icon) + ParseValue(Size_IconPadding)))
          .WithAlignment(bbDataColumnAlignment.Center)
          .WithGetValue<RegulationRow>(row => row.Warning ? Images.Warning.Bitmap : (object)string.Empty);
    header.AddColumn(Column_Description, null)
          .WithCaption(Loc_Column_Description)
          .WithFillWidth(true)
          .WithGetValue<RegulationRow>(row => row.Description);

    _hintPanel = uiHintPanel.Create(Content, null);
    _hintPanel.GetControl().Setup.Layout_Dock_Bottom().Margin(Margin_Hint);

    _grdList = Content.Add<uiTable>(tbl =>
        tbl.Setup.Layout_Dock_Fill().Width(Size_TableWidth).Height_Fit());
    _grdList.SetDataSource(_dataSource);
    _grdList.ShowStatusBar = false;
    // Within each group, rows are first sorted by the Name column, which means by Caption.
    _dataSource.Header.Sort(Column_Name, bbDataSortDirection.Ascending);
    _grdList.SelectionChanged += grdList_SelectionChanged;
    _grdList.GetCellToolTip += grdList_GetCellToolTip;
    _grdList.OnRowActivate += GridRowActivate;
  }

  private void Load_Search()
  {
    // This requires LoadUI to have run first, because it dereferences both _edtSearch and
    // _dataSource.
    string search = (_edtSearch!.Value ?? string.Empty).Trim();

    // A search that is empty or only whitespace shows all rows. Otherwise Caption is matched as a
    // substring, ignoring case under the current culture, so "iso" matches a caption that contains
    // "ISO".
    List<RegulationRow> rows = string.IsNullOrEmpty(search)
      ? _rows
      : _rows.Where(row => row.Caption.Contains(search, StringComparison.CurrentCultureIgnoreCase)).ToList();

    _dataSource!.Load(rows);
    // Expanding after each load keeps every group open whenever the filter changes.
    _dataSource.ExpandAll();
  }

  private void GridSelectionChanged()
  {
    // Only the first selected row counts. With no selection or an empty Hint, the panel is hidden.
    string hint = _grdList!.GetSelectedData<RegulationRow>().FirstOrDefault()?.Hint ?? string.Empty;
    _hintPanel!.SetText(hint);
    _hintPanel.SetVisible(hint.Length > 0);
  }

  private void Confirm(string value)
  {
    // _result must be set before Accept, because Show reads it once the window closes.
    _result = value;
    DialogResult.Accept();
  }

  protected override void d_YesNoCustomCancel_Yes()
  {
    // With no row selected nothing happens and the dialog stays open.
    RegulationRow? row = _grdList!.GetSelectedData<RegulationRow>().FirstOrDefault();
    if (row != null)
    {
      Confirm(row.Name);
    }
  }

  /// <summary>
  /// Each text is registered under its own field name as the key, in the locWelmerio.Books
  /// category, together with a note.
  /// </summary>
  private static readonly bbLoc Loc_Title = new bbLoc(nameof(Loc_Title),
      nameof(locWelmerio.Books),
      bbLocalizationPriority.TechnicalNote,
      "Title s doplnujicim textem");

  private static readonly bbLoc Loc_Column_Name = new bbLoc(nameof(Loc_Column_Name),
      nameof(locWelmerio.Books),
      bbLocalizationPriority.TechnicalNote,
      "Sloupec názvu předpisu.");

  private static readonly bbLoc Loc_Column_Description = new bbLoc(nameof(Loc_Column_Description),
      nameof(locWelmerio.Books),
      bbLocalizationPriority.TechnicalNote,
      "Sloupec popisu předpisu.");

  private static readonly bbLoc Loc_Column_Flag = new bbLoc(nameof(Loc_Column_Flag),
      nameof(locWelmerio.Books),
      bbLocalizationPriority.TechnicalNote,
      "Sloupec s příznakem upozornění.");

  private static readonly bbLoc Loc_Warning_Regulation_From_OGs = new bbLoc(nameof(Loc_Warning_Regulation_From_OGs),
      nameof(locWelmerio.Books),
      bbLocalizationPriority.TechnicalNote,
      "Cesky text");

  private static readonly bbLoc Loc_FlagContextMenu_This_Manufacturer = new bbLoc(nameof(Loc_FlagContextMenu_This_Manufacturer),
      nameof(locWelmerio.Books),
      bbLocalizationPriority.TechnicalNote,
      "Cesky text");

  private static readonly bbLoc Loc_Flag_Empty = new bbLoc(nameof(Loc_Flag_Empty),
      nameof(locWelmerio.Books),
      bbLocalizationPriority.TechnicalNote,
      "Skupina předpisů bez uvedené země.");

  private static readonly bbLoc Loc_EdtSearch_Hint = new bbLoc(nameof(Loc_EdtSearch_Hint),
      nameof(locWelmerio.Books),
      bbLocalizationPriority.TechnicalNote,
      "Hint pro vyhledavaci pole v regulations selection dialog.");

  private void edtSearch_ValueChanged(uiControlBase s)
  {
    this.Load_Search();
  }

  private void grdList_SelectionChanged(object? s, EventArgs e)
  {
    this.GridSelectionChanged();
  }

  /// <summary>
  /// Activating a row behaves exactly like the Yes action, so it confirms that row's Name.
  /// </summary>
  private void GridRowActivate(object? s, RowClickEventArgs e)
  {
    this.d_YesNoCustomCancel_Yes();
  }

  private static void grdList_GetCellToolTip(object? s, GetCellToolTipEventArgs e)
  {
    // A tooltip appears only over the flag column, and only for rows whose Warning is set.
    if (e.Column?.Name == Column_Flag)
    {
      if (e.Row?.Data is RegulationRow row && row.Warning)
      {
        e.ToolTip = Loc_Warning_Regulation_From_OGs.GetText();
      }
    }
  }

  #endregion
}
