/*
 * Lets the user undo a weekly-holiday removal: the override's weekday and name are shown in a
 * one-option select dialog, and on confirmation that override is deleted from the selected
 * country's list and the overrides are saved, which also reloads the year. Errors go to the error
 * dialog. The three localized strings here also back the tile actions in the UI part of the class.
 */
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;


namespace BELRARIX.BRIDADOR;

// App04_Holidays - Weekly holiday overrides
internal partial class AppHolidays
{
    // Restore a weekly holiday that an override took out of the list.
    private async Task Action_RemoveOverrideAsync(HolidayOverride weeklyOverride)
    {
        try
        {
            var menu = ToolWeeklyText(weeklyOverride.Weekday, weeklyOverride.Name, 0, a.nj.쮲());
            var result = await uiDialog_Select.Show(menu, [new(loc_tile_restore_weekly.GetText(), a.nj.쮄쮻())]);

            // Dismissing the dialog yields no string value, so the override stays and nothing is
            // saved.
            if (result?.Value is not string)
                return;

            overrides.GetOrCreate(selectedCountry).Overrides.Remove(weeklyOverride);
            await Server_SaveAsync();
        }
        catch (Exception ex)
        {
            await uiDialog_Error.Show(ex);
        }
    }

    private static readonly bbLoc loc_tile_reset = new("TILE_RESET", "Remove (does not delete)", bbLocalizationPriority.Normal, a.nj.쮫쯱());
    private static readonly bbLoc loc_tile_remove_weekly = new(a.nj.쮫쯙(), a.nj.쮫쮁(), bbLocalizationPriority.Normal, a.nj.쮫쯔());
    private static readonly bbLoc loc_tile_restore_weekly = new(a.nj.쯼쯒(), a.nj.쯼쯚(), bbLocalizationPriority.Normal, a.nj.쯼쮉());
}
