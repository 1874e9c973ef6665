/*
 * Offers a list of checkable rows, each tied to a uiSelectItem, in single or multi mode. The
 * constructor adds one row per item, pre-checks rows whose Value equals one of the selected
 * objects, and keeps the item/row pairs in rows. In single mode, a check change on any row calls
 * SelectSingle, which checks only that row, records the item and accepts the dialog. In multi
 * mode, rows toggle freely and OK accepts. Show and ShowMulti await the root's ShowDialog and then
 * read clickedItem or the checked rows.
 */
namespace lornerex.App.UI
{
  using System.Collections.Generic;
  using System.Linq;
  using System.Threading.Tasks;
  using lornerex.App.Localization;

  /* položka výběrového dialogu - text v seznamu + libovolná hodnota do vráceného Value */
  public class uiSelectItem
  {
    public string Text { get; }
    public object? Value { get; }

    /// <summary>
    /// Value is what the dialog compares with the selected objects and hands back to the caller.
    /// Text is only displayed.
    /// </summary>
    public uiSelectItem(string text, object? value= null)
    {
      Text= text;
      Value= value;
    }
  }

  /* univerzální výběrový dialog - jednoduchý výběr (klik = výběr) nebo multi (toggle + OK/Zrušit) */
  public class uiDialog_Select: uiDialog_Window
  {
    //  Tlačítka
    static readonly bbLoc LOC_Ok= new bbLoc("lornerex.App.UI.uiDialog_Select.ok", "OK", priority: bbLocalizationPriority.Override, notes: "výběrový dialog - potvrzovací tlačítko (multi výběr)");
    static readonly bbLoc LOC_Cancel = new bbLoc("lornerex.App.UI.uiDialog_Select.cancel", "Zrušit", priority: bbLocalizationPriority.Override, notes: "výběrový dialog - tlačítko zrušení");
    readonly bool multi;
    /// <summary>
    /// Rows are kept in item order. SelectSingle uses this list to uncheck the other rows, and
    /// ShowMulti uses it to collect the result.
    /// </summary>
    readonly List<(uiSelectItem item, uiCheckText row)> rows= new List<(uiSelectItem, uiCheckText)>();
    uiSelectItem? clickedItem;
    /// <summary>
    /// Set by the first SelectSingle and never reset. If setting IsChecked on the other rows raises
    /// their change events again, the calls return at once, so only the first clicked item counts.
    /// </summary>
    bool selectingSingle;

    public uiDialog_Select(string caption, IEnumerable<uiSelectItem> items, bool multi= false, IEnumerable<object?>? selected= null, string? classes= null, uiStyle? style= null): base(classes, style)
    {
      this.multi= multi;
      // The selected sequence is materialized once, because it is searched again for every item.
      List<object?> sel= selected?.ToList() ?? new List<object?>();
      Setup.Caption(caption);
      HeaderControl.Setup.ColorBackground(SkiaSharp.SKColors.White);
      HeaderLine.Setup.Color(Theme.Color_Line);
      WindowControl.Setup.Width_ContentOrFit(ParseValue("56x"), ParseValue("96x"));
      // Matching uses object.Equals, so a null in selected pre-checks every item with a null
      // Value, and several items with equal Values are all pre-checked.
      foreach (uiSelectItem item in items) AddRow(item, sel.Any(s => object.Equals(s, item.Value)));
      if (multi)
      {
        Setup.Button(LOC_Cancel, onClick: _ => DialogResult.Cancel())
             .Button(LOC_Ok, onClick: _ => DialogResult.Accept());
      }
      else
      {
        AddButton(LOC_Cancel, onClick: _ => DialogResult.Cancel());
        AcceptButton= null; //  single výběr = klik na položku, OK zbytečné
      }
      Style.Apply<uiDialog_Select>(this, classes);
    }

    void AddRow(uiSelectItem item, bool isSelected)
    {
      Content.Add<uiCheckText>(row =>
      {
        row.Setup.Layout_Dock_Top(uiAlign.Stretch).Width_Fit().Padding("0.5h 0.125h").Rounding(0).Caption(item.Text).Checked(isSelected);
        rows.Add((item, row));
        // Only single mode hooks the change. Checked(isSelected) is applied before the handler is
        // attached, so pre-checking does not trigger a selection.
        if (!multi) row.OnCheckChanged += _ => SelectSingle(item, row);
      });
    }

    void SelectSingle(uiSelectItem item, uiCheckText row)
    {
      if (selectingSingle) return;
      selectingSingle= true;
      // Rows are compared by reference, so the clicked row ends up checked even when the click
      // unchecked an already checked row.
      foreach ((uiSelectItem _, uiCheckText r) in rows) r.IsChecked= ReferenceEquals(r, row);
      clickedItem= item;
      DialogResult.Accept();
    }

    /* vrací zvolenou položku, nebo null při zrušení (Escape) */
    /// <summary>Jednoduchý výběr - vrací zvolenou položku, nebo null při zrušení.</summary>
    public static async Task<uiSelectItem?> Show(string caption, IEnumerable<uiSelectItem> items, object? selected= null)
    {
      // A non-null selected is wrapped in a one-element array. Null passes null, so no row is
      // pre-checked.
      uiDialog_Select dlg= new uiDialog_Select(caption, items, false, selected != null ? new[] { selected } : null);
      // Single mode has no OK button, so an accept comes from SelectSingle, and clickedItem is set
      // whenever this returns non-null.
      return await uiEngine.Root.ShowDialog(dlg) ? dlg.clickedItem : null;
    }

    /* vrací zvolené položky, nebo null při zrušení (Escape); prázdný seznam = nic nezvoleno */
    /// <summary>Multi výběr - vrací zvolené položky, nebo null při zrušení.</summary>
    public static async Task<List<uiSelectItem>?> ShowMulti(string caption, IEnumerable<uiSelectItem> items, IEnumerable<object?>? selected= null)
    {
      uiDialog_Select dlg= new uiDialog_Select(caption, items, true, selected);
      // An accept returns the checked items in item order, and may return an empty list. A cancel
      // returns null.
      return await uiEngine.Root.ShowDialog(dlg)
        ? dlg.rows.Where(r => r.row.IsChecked).Select(r => r.item).ToList()
        : null;
    }
  }
}
