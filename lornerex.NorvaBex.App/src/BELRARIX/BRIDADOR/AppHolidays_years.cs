/*
 * Adds a custom holiday: the user picks a date, starting the calendar in January of the selected
 * year, enters a name and chooses a fixed or weekly kind, and the result is appended as an Add or
 * AddWeekly override for the selected country and region. Cancelling any of the three dialogs
 * leaves the overrides untouched; a completed entry is saved and the year reloaded.
 */
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;


namespace BELRARIX.BRIDADOR;

// App04_Holidays - Custom holidays
internal partial class AppHolidays
{
    private void Tile_AddCustom(uiButton b) => _ = Action_AddCustomAsync();

    // Prompt for a new holiday and store it as an override.
    private async Task Action_AddCustomAsync()
    {
        try
        {
            var date = await uiDialog_Calendar.Show(new DateTime(selectedYear, 1, 1), false, loc_button_add.GetText());

            if (date is null)
                return;

            var name = await uiDialog_Input.Show(loc_prompt_name.GetText(), a.nj.쮲(), false, null);

            if (string.IsNullOrWhiteSpace(name))
                return;

            var type = await uiDialog_Select.Show(loc_tile_type.GetText(),
            [
                new(loc_tile_movefixed.GetText(), HolidayOverrideKind.Add),
                new(loc_tile_movefloat.GetText(), HolidayOverrideKind.AddWeekly)
            ],
            HolidayOverrideKind.Add);

            if (type?.Value is not HolidayOverrideKind kind)
                return;

            // Both Date and Weekday are stored so the same record works for either kind;
            // ToolOverride later matches Add overrides by date and AddWeekly ones by weekday.
            overrides.GetOrCreate(selectedCountry).Overrides.Add(new()
            {
                Date = date.Value.Date,
                Weekday = date.Value.DayOfWeek,
                Kind = kind,
                Name = name.Trim(),
                Region = selectedRegion
            });

            // A date in another year switches the view to that year so the new entry shows after
            // the reload; the clamp keeps the year inside the country's range.
            if (date.Value.Year != selectedYear)
            {
                selectedYear = date.Value.Year;
                ToolClampYear();
            }

            await Server_SaveAsync();
        }
        catch (Exception ex)
        {
            await uiDialog_Error.Show(ex);
        }
    }

    private static readonly bbLoc loc_prompt_name = new(a.nj.쮫쮶(), a.nj.쮫쮇(), bbLocalizationPriority.Normal, a.nj.쮫쯘());
    private static readonly bbLoc loc_tile_type = new("TILE_TYPE", "Type", bbLocalizationPriority.Normal, a.nj.쯼쯛());
    private static readonly bbLoc loc_tile_movefixed = new("TILE_MOVEFIXED", "Move a Fixed Holiday", bbLocalizationPriority.Normal, a.nj.쯼쮩());
    private static readonly bbLoc loc_tile_movefloat = new("TILE_MOVEFLOAT", "Move a Floating Holiday", bbLocalizationPriority.Normal, a.nj.쯼쯦());
    private static readonly bbLoc loc_prompt_overrides = new("PROMPT_OVERRIDES", "Remove all custom and moved holidays for {0}?", bbLocalizationPriority.Normal, a.nj.쯼쮮());
}
