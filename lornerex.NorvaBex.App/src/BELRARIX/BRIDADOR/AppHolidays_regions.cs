/*
 * Turns a region code into a select item whose value is the raw code and whose text comes from
 * ToolRegionText, and holds the labels that the add, rename, move-back and remove dialogs show.
 */
using lornerex.App.Localization;
using lornerex.App.UI;


namespace BELRARIX.BRIDADOR;

// App04_Holidays - Region choices and holiday actions
internal partial class AppHolidays
{
    // Select item for a region, with its localized name.
    private uiSelectItem Tiles_Region(string region) => new(ToolRegionText(region), region);

    private static readonly bbLoc loc_button_add = new("BUTTON_ADD", "Holiday", bbLocalizationPriority.Normal, a.nj.쮫쯐());
    /// <summary>
    /// Offered only for custom fixed holidays that have a matching override.
    /// </summary>
    private static readonly bbLoc loc_tile_rename = new("TILE_RENAME", "Rename", bbLocalizationPriority.Normal, a.nj.쮫쯮());
    private static readonly bbLoc loc_button_moveback = new("BUTTON_MOVEBACK", "To Holidays", bbLocalizationPriority.Normal, a.nj.쮫쮬());
    /// <summary>
    /// Labels the remove choice for both custom weekly and custom fixed holidays.
    /// </summary>
    private static readonly bbLoc loc_button_holiday = new("BUTTON_HOLIDAY", "Remove", bbLocalizationPriority.Normal, a.nj.쮫쮌());

}
