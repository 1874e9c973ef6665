/*
 * Runs the holiday configuration screen: a selector list for country, region and year, and a list
 * of that year's holidays with the company's overrides layered on top. Server_LoadAll fetches
 * countries and overrides, picks a starting country, clamps the year and calls Server_LoadYear,
 * which fetches holidays for the current selection and redraws both tile lists. Every tile action
 * edits the shared overrides object, and Server_SaveAsync then sends it and reloads the year, so
 * the screen is rebuilt from server data after each saved change. The selection fields are shared
 * state read by the filter helpers and the tile builders.
 */
using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.API.Localization;
using lornerex.NorvaBex.Core;


namespace BELRARIX.BRIDADOR;

// App04_Holidays - User interface
internal partial class AppHolidays : AppUser
{
    #region FIELDS

    /// <summary>
    /// Created once in Build; ui_Refresh uses ui_holidays_borders being null to tell that Build has
    /// not run yet.
    /// </summary>
    private uiText ui_text_title;
    private uiText ui_text_list;
    private uiObject ui_holidays_borders;
    private uiObject ui_holidays_list;

    /// <summary>
    /// Replaced on each Server_LoadAll; a null result becomes an empty list, so lookups by code
    /// then find nothing.
    /// </summary>
    private List<HolidayCountry> countries = [];
    /// <summary>
    /// The whole per-company override set, edited in place by the tile actions and sent as one
    /// object by Server_SaveAsync.
    /// </summary>
    private Holidays overrides = new();
    /// <summary>
    /// Starts as the a.nj.쮲() value that Server_LoadAll treats as no country chosen yet, which
    /// triggers the company-country lookup.
    /// </summary>
    private string selectedCountry = a.nj.쮲();
    private string selectedRegion = a.nj.쮲();
    /// <summary>
    /// Starts at the current year and is pulled into the country's range by ToolClampYear.
    /// </summary>
    private int selectedYear = DateTime.Today.Year;
    private List<Holiday> holidays = [];
    #endregion

    #region PROPERTIES

    /// <summary>
    /// Case-insensitive lookup of the selected code; null before countries are loaded or when the
    /// code is not in the list.
    /// </summary>
    private HolidayCountry? tool_country
        => countries.FirstOrDefault(c => string.Equals(c.Code, selectedCountry, StringComparison.OrdinalIgnoreCase));

    #endregion

    /// <summary>
    /// Build only creates the controls; no data is shown until Server_LoadAll is called.
    /// </summary>
    public AppHolidays(string? n = null, uiStyle? st = null) : base(n, st) => Build();

    #region SERVER

    // Load countries and per-company overrides.
    public async Task Server_LoadAll()
    {
        // Countries must be loaded first, because Server_GetCompanyCountry, ToolClampYear and
        // tool_country all search this list.
        try
        {
            var cr = await API.HolidayCountriesLoad(new() { Token = Token });
            countries = cr.Countries ?? [];

            var or = await API.HolidayOverridesLoad(new() { Token = Token });
            overrides = or.Holidays ?? new();

            // Only the first load picks a country; later reloads keep the user's choice.
            if (selectedCountry == a.nj.쮲())
                selectedCountry = await Server_GetCompanyCountry();

            // The region is reset on every full load, even when the country is kept.
            selectedRegion = a.nj.쮲();
            ToolClampYear();

            await Server_LoadYear();
        }
        catch (Exception ex)
        {
            await uiDialog_Error.Show(ex);
        }
    }

    // Ask the API which country the active company belongs to.
    private async Task<string> Server_GetCompanyCountry()
    {
        // Any failure here, including an unknown country code from the company record, falls back
        // to the rules below instead of failing the whole load.
        try
        {
            var cr = await API.CompanyLoad(new() { Token = Token });
            var candidate = cr.Company?.CountryCode ?? a.nj.쮲();
            if (ToolKnownCountry(candidate))
                return candidate;
        }
        catch
        {
            // Fall through to the user's language on failure.
        }

        // Fallback order: company country, then the upper-cased UI language if some country has
        // that code, then the first country, then the no-country value. For example a language of
        // "de" is returned as "DE" only when a country with that code is loaded.
        var language = bbApp.Loc.CurrentLanguage.ToUpperInvariant();
        return ToolKnownCountry(language) 
            ? language 
            : countries.Count > 0 
                ? countries[0].Code 
                : a.nj.쮲();
    }

    // Load the holiday list for the selected country, region and year.
    private async Task Server_LoadYear()
    {
        // Cleared first so that with no country selected the year shows an empty list instead of
        // the previous country's holidays.
        holidays = [];

        if (selectedCountry != a.nj.쮲())
        {
            // Covers the whole selected year from the first to the last day; IncludeWeekly makes
            // the server also return weekly holidays, which Tiles_ShowYear groups into one tile
            // each.
            var cr = await API.HolidaysLoad(new()
            {
                Token = Token,
                Country = selectedCountry,
                Region = selectedRegion,
                From = new(selectedYear, 1, 1),
                To = new(selectedYear, 12, 31),
                IncludeWeekly = true
            });

            holidays = cr.Holidays ?? [];
        }

        // Both lists are redrawn after every load because the selector texts depend on the
        // country, region and year just used.
        Tiles_ShowSelectors();
        Tiles_ShowYear();
    }

    // Save the overrides to the server.
    private async Task Server_SaveAsync()
    {
        // Sends the complete overrides object, not a single change, then reloads so the list shows
        // what the server now returns.
        await API.HolidayOverridesSave(new()
        {
            Token = Token,
            Holidays = overrides
        });

        await Server_LoadYear();
    }
    #endregion

    #region TOOLS

    /// <summary>
    /// Shows the localized country name followed by the code, joined with a.nj strings; when the
    /// lookup yields null or empty text, the bare code is shown.
    /// </summary>
    private static string ToolCountryText(string code)
    {
        var country = locNations.GetByAlpha2(code)?.GetText();
        
        return !string.IsNullOrEmpty(country)
            ? country + a.nj.찀쯹() + code + a.nj.쯊()
            : code;
    }

    // Text shown for the region pad. An unknown region keeps its raw code.
    private string ToolRegionText(string region)
    {
        // The no-region value is the one the region dialog offers as the whole country, so it gets
        // that label.
        if (region == a.nj.쮲())
            return tile_whole_country.GetText();

        var country = tool_country;
        // The localized name is appended only when it exists and differs from the code itself.
        if (country is not null && country.RegionNames.TryGetValue(region, out var localized) && localized != region)
            return region + a.nj.쮉쮜() + localized;

        return region;
    }

    /// <summary>
    /// Case-insensitive check against the loaded countries; the no-country value never counts as
    /// known.
    /// </summary>
    private bool ToolKnownCountry(string code)
        => code != a.nj.쮲() && countries.Any(c => string.Equals(c.Code, code, StringComparison.OrdinalIgnoreCase));

    // Limit the selected year to the country's range.
    private void ToolClampYear()
    {
        // A YearFrom of 0 means the country has no range, so the year is left alone; a YearTo of 0
        // means no upper bound. Example: with YearFrom 2000 and YearTo 2030, a year of 1995
        // becomes 2000 and 2040 becomes 2030.
        var c = tool_country;

        if (c is null || c.YearFrom == 0)
            return;

        if (selectedYear < c.YearFrom)
            selectedYear = c.YearFrom;

        if (c.YearTo > 0 && selectedYear > c.YearTo)
            selectedYear = c.YearTo;
    }

    // The overrides belonging to the currently selected country.
    private List<HolidayOverride> tool_overrides
        => overrides.Find(selectedCountry)?.Overrides ?? [];

    // Fixed-date overrides that fall in the selected year.
    private List<HolidayOverride> ToolMoved() => 
        tool_overrides
        .Where(Tool_FindVoverridesYear)
        .OrderBy(o => o.Date)
        .ToList();

    // Weekly overrides for the selected region.
    private List<HolidayOverride> ToolRecurring() => 
        tool_overrides
        .Where(Tol_FindVoverridesRegional)
        .OrderBy(o => o.Weekday)
        .ToList();

    // The override behind a custom holiday.
    private HolidayOverride? ToolOverride(Holiday h)
    {
        // Weekly custom holidays are matched as AddWeekly overrides by weekday, region (null
        // counted as the no-region value, compared ignoring case) and exact name; a null result
        // makes the callers do nothing.
        if (h.Weekly)
            return tool_overrides.FirstOrDefault(o =>
                o.Kind == HolidayOverrideKind.AddWeekly
                && o.Weekday == h.Date.DayOfWeek
                && string.Equals(o.Region ?? a.nj.쮲(), h.Region ?? a.nj.쮲(), StringComparison.OrdinalIgnoreCase)
                && o.Name == h.Name);

        // Fixed custom holidays are matched as Add overrides on the same calendar day, ignoring
        // the time part, plus the same region and name rules.
        return tool_overrides.FirstOrDefault(o =>
            o.Kind == HolidayOverrideKind.Add
            && o.Date.Date == h.Date.Date
            && string.Equals(o.Region ?? a.nj.쮲(), h.Region ?? a.nj.쮲(), StringComparison.OrdinalIgnoreCase)
            && o.Name == h.Name);
    }

    // Text for a holiday on a fixed date.
    private static string ToolFixedText(DateTime date, string name, string? region, string suffix)
    {
        // The date is written twice, once in the current culture and once in a second format,
        // joined by a.nj separators before the name.
        var culture = bbApp.Loc.CurrentCulture;
        var text = date.ToString(a.nj.쮫쯯(), culture) + a.nj.쯪쮒() + date.ToString(a.nj.쮫쮚()) + a.nj.쮹쯝() + name;

        // The region is appended only when it is non-empty, and the suffix only when it differs
        // from the no-suffix value.
        if (!string.IsNullOrEmpty(region))
            text = text + a.nj.쮉쯛() + region + a.nj.쯊();

        if (suffix != a.nj.쮲())
            text = text + a.nj.쮫쮎() + suffix;

        return text;
    }

    // Text for a holiday that falls on a weekday.
    private static string ToolWeeklyText(DayOfWeek day, string name, int count, string suffix)
    {
        // The day name follows the current culture; with the default "{0} - {1}" template only day
        // and name appear, and the count is passed as the third parameter.
        var dayName = bbApp.Loc.CurrentCulture.DateTimeFormat.GetDayName(day);
        var text = text_availability.GetText(null, [bbLocParam.Text(dayName), bbLocParam.Text(name), bbLocParam.Text(count.ToString())]);

        if (suffix != a.nj.쮲())
            text = text + a.nj.쮫쮎() + suffix;

        return text;
    }

    #endregion

    #region USER INTERFACE

    /// <summary>
    /// Creates the title text, selector list, year text and holiday list in that order; the two
    /// tile lists are filled later by Tiles_ShowSelectors and Tiles_ShowYear.
    /// </summary>
    private void Build()
    {
        SetTitle((string)loc);

        this.ui_CreateText(out ui_text_title, (string)loc_text_select);
        ui_holidays_borders = this.ui_CreateTileList();

        this.ui_CreateText(out ui_text_list, (string)loc_text_year);
        ui_holidays_list = this.ui_CreateTileList();
    }

    public override void ui_SetupToolbar(uiObject parent)
    {
        // The add button starts the custom-holiday flow; the reset button asks to remove every
        // override of the selected country.
        GetToolbar()?.AddButton(loc_button_add, Tile_AddCustom, null);
        GetToolbar()?.AddButton(loc_button_reset, Tile_Country, core_ui_bitmaps.reset);
    }

    protected override void ui_Refresh()
    {
        SetTitle((string)loc);

        // Returns after the title when the controls are not created yet, so the tile builders
        // never touch null lists.
        if (ui_holidays_borders is null)
            return;

        ui_text_title.Setup.Text(loc_text_select.GetText());
        Tiles_ShowSelectors();
        Tiles_ShowYear();
    }

    private void Tiles_ShowSelectors()
    {
        ui_holidays_borders.Clear();

        // The country and year tiles are always shown; the region tile appears only when the
        // selected country has at least one region.
        ui_holidays_borders.ui_CreateTileButton(loc_tile_choose_country.GetText(null, [bbLocParam.Text(ToolCountryText(selectedCountry))]), Tile_SelectCountry, false, false, false, true);

        if (tool_country is { Regions.Count: > 0 })
            ui_holidays_borders.ui_CreateTileButton(loc_tile_choose_region.GetText(null, [bbLocParam.Text(ToolRegionText(selectedRegion))]), Tile_SelectRegion, false, false, false, true);

        ui_holidays_borders.ui_CreateTileButton(loc_tile_choose_year.GetText(null, [bbLocParam.Text(selectedYear.ToString())]), Tile_SelectYear, false, false, false, true);
    }

    private void Tiles_ShowYear()
    {
        ui_text_list.Setup.Text(loc_text_year.GetText(null, [bbLocParam.Text(selectedYear.ToString())]));
        ui_holidays_list.Clear();

        // Weekly holidays come back as separate dated entries, so they are grouped by weekday,
        // name and custom flag into one tile whose count is the group size; for example 52
        // returned entries for one Sunday holiday give one tile showing 52. The first entry of the
        // group is captured for the click action.
        foreach (var g in holidays.Where(h => h.Weekly).GroupBy(h => (h.Date.DayOfWeek, h.Name, h.Custom)).OrderBy(g => g.Key.DayOfWeek))
        {
            var hol = g.First();
            ui_holidays_list.ui_CreateTileButton(ToolWeeklyText(g.Key.DayOfWeek, g.Key.Name, g.Count(), g.Key.Custom ? tile_custom.GetText() : a.nj.쮲()), _ => Tiles_Weekly(hol), g.Key.Custom, false, false, !g.Key.Custom);
        }

        // Weekly overrides are always listed on their own.
        foreach (var o in ToolRecurring())
        {
            // Each removed weekly holiday gets a yellow tile with count 0 and the weekly suffix;
            // clicking it offers to restore it through Action_RemoveOverrideAsync.
            var tile = (uiTile)ui_holidays_list.ui_CreateTileButton(ToolWeeklyText(o.Weekday, o.Name, 0, tile_weekly.GetText()), _ => Action_RemoveOverrideAsync(o), false, false, false, false);
            tile.ColorNormalFore = core_ui_style.color_yellow;
        }

        // In each row exactly one of Holiday or Override is set, which decides the click action
        // below.
        var rows = new List<(DateTime Date, string Text, Holiday? Holiday, HolidayOverride? Override)>();

        // Each fixed holiday, one tile.
        foreach (var h in holidays.Where(x => !x.Weekly))
            rows.Add((h.Date, ToolFixedText(h.Date, h.Name, h.Region, h.Custom ? tile_custom.GetText() : a.nj.쮲()), h, null));

        // Also the fixed-date overrides of the selected year.
        foreach (var o in ToolMoved())
            rows.Add((o.Date, ToolFixedText(o.Date, o.Name, o.Region ?? a.nj.쮲(), tile_moved.GetText()), null, o));

        // The message depends only on the fixed rows, so it still appears when weekly tiles were
        // added above.
        if (rows.Count == 0)
            ui_holidays_list.ui_CreateTileInfo(tile_no_holidays.GetText(), null, false);
        
        // Sorted by date, then by holiday region; override rows sort with the no-region value
        // because their Holiday is null.
        foreach (var (_, text, hol, mov) in rows.OrderBy(r => r.Date).ThenBy(r => r.Holiday?.Region ?? a.nj.쮲()))
        {
            if (mov is not null)
            {
                var tile = (uiTile)ui_holidays_list.ui_CreateTileButton(text, _ => Tiles_Moved(mov), false, false, false, false);
                tile.ColorNormalFore = core_ui_style.color_yellow;
            }
            else
                ui_holidays_list.ui_CreateTileButton(text, _ => Tiles_Fixed(hol!), hol!.Custom, false, false, false);
        }
    }

    // Actions for Tiles
    private async Task Tiles_Weekly(Holiday o)
    {
        // Built-in weekly holidays can only be removed, which adds a RemoveWeekly override; custom
        // ones are deleted by removing their AddWeekly override.
        try
        {
            if (!o.Custom)
            {
                var menu = ToolWeeklyText(o.Date.DayOfWeek, o.Name, 0, a.nj.쮲());
                var r = await uiDialog_Select.Show(menu, [new uiSelectItem(loc_tile_remove_weekly.GetText(), a.nj.쮄쯎())]);

                if (r?.Value is not string)
                    return;

                // The new override copies weekday, name and region, so ToolRecurring lists it as a
                // yellow tile whenever its region is unset or equals the selected one.
                overrides.GetOrCreate(selectedCountry).Overrides.Add(new()
                {
                    Kind = HolidayOverrideKind.RemoveWeekly,
                    Weekday = o.Date.DayOfWeek,
                    Name = o.Name,
                    Region = o.Region
                });
            }
            else
            {
                // A custom holiday with no matching override cannot be edited, so the action ends
                // silently.
                var c = ToolOverride(o);

                if (c is null)
                    return;

                var menu = ToolWeeklyText(o.Date.DayOfWeek, o.Name, 0, a.nj.쮲());
                var r = await uiDialog_Select.Show(menu, [new uiSelectItem(loc_button_holiday.GetText(), a.nj.쮄쮣())]);

                if (r?.Value is not string)
                    return;

                overrides.GetOrCreate(selectedCountry).Overrides.Remove(c);
            }

            // Shared by both branches; cancelled dialogs return earlier and never reach the save.
            await Server_SaveAsync();
        }
        catch (Exception ex)
        {
            await uiDialog_Error.Show(ex);
        }
    }

    private async Task Tiles_Fixed(Holiday o)
    {
        try
        {
            // Built-in fixed holidays are removed by adding a Remove override for that date, which
            // ToolMoved later lists as a moved tile.
            if (!o.Custom)
            {
                var r = await uiDialog_Select.Show(ToolFixedText(o.Date, o.Name, o.Region, a.nj.쮲()), [new uiSelectItem(loc_tile_reset.GetText(), a.nj.쮄쮄())]);

                if (r?.Value is not string)
                    return;

                overrides.GetOrCreate(selectedCountry).Overrides.Add(new()
                {
                    Date = o.Date,
                    Kind = HolidayOverrideKind.Remove,
                    Name = o.Name,
                    Region = o.Region
                });

                await Server_SaveAsync();

                // Returns here so the custom-holiday handling below never runs for a built-in
                // holiday.
                return;
            }

            var existing = ToolOverride(o);

            if (existing is null)
                return;

            var menu = ToolFixedText(o.Date, o.Name, o.Region, a.nj.쮲());

            var buttons = new List<uiSelectItem>
            {
                new(loc_tile_rename.GetText(), a.nj.쮄쯫()),
                new(loc_button_holiday.GetText(), a.nj.쮄쮣())
            };

            var result = await uiDialog_Select.Show(menu, buttons);
            // A dismissed dialog gives no string, which ends the action without saving.
            var action = result?.Value as string;

            if (action is null)
                return;

            if (action == a.nj.쮄쯫())
            {
                // Renaming edits the override object inside the overrides set, so the save below
                // sends the new name; blank or whitespace input cancels, and the name is trimmed.
                var name = await uiDialog_Input.Show(loc_prompt_name.GetText(), existing.Name, false, null);

                if (string.IsNullOrWhiteSpace(name))
                    return;

                existing.Name = name.Trim();
            }
            else
            {
                overrides.GetOrCreate(selectedCountry).Overrides.Remove(existing);
            }

            await Server_SaveAsync();
        }
        catch (Exception ex)
        {
            await uiDialog_Error.Show(ex);
        }
    }

    private async Task Tiles_Moved(HolidayOverride o)
    {
        try
        {
            // Removing the Remove override undoes the earlier removal, so after the reload the
            // built-in holiday is listed again.
            var menu = ToolFixedText(o.Date, o.Name, o.Region ?? a.nj.쮲(), a.nj.쮲());
            var buttons = new List<uiSelectItem> { new(loc_button_moveback.GetText(), a.nj.쮄쯞()) };
            var result = await uiDialog_Select.Show(menu, buttons);

            if (result?.Value is not string)
                return;

            overrides.GetOrCreate(selectedCountry).Overrides.Remove(o);

            await Server_SaveAsync();
        }
        catch (Exception ex)
        {
            await uiDialog_Error.Show(ex);
        }
    }

    /// <summary>
    /// Fire-and-forget: the async method shows its own errors, so nothing needs to await it.
    /// </summary>
    private void Tile_SelectCountry(uiButton b) => _ = ToolCountryAsync();

    private async Task ToolCountryAsync()
    {
        try
        {
            // Items carry the country code as value and are sorted by their shown text using the
            // current culture, ignoring case.
            var list = countries
                .Select(c => new uiSelectItem(ToolCountryText(c.Code), c.Code))
                .OrderBy(o => o.Text, StringComparer.Create(bbApp.Loc.CurrentCulture, true))
                .ToList();

            var result = await uiDialog_Select.Show(loc_button_country.GetText(), list, selectedCountry);

            // Only a different code, compared ignoring case, reloads; the region is reset and the
            // year clamped because both depend on the country.
            if (result?.Value is string code && !string.Equals(code, selectedCountry, StringComparison.OrdinalIgnoreCase))
            {
                selectedCountry = code;
                selectedRegion = a.nj.쮲();
                ToolClampYear();
                await Server_LoadYear();
            }
        }
        catch (Exception ex)
        {
            await uiDialog_Error.Show(ex);
        }
    }

    private void Tile_SelectRegion(uiButton b) => _ = ToolRegionAsync();

    private async Task ToolRegionAsync()
    {
        try
        {
            var country = tool_country;

            if (country is null)
                return;

            // The first item is the whole country with the no-region value, followed by each
            // region of the country mapped through Tiles_Region.
            var list = new List<uiSelectItem> { new(tile_whole_country.GetText(), a.nj.쮲()) };
            list.AddRange(country.Regions.Select(Tiles_Region));

            var result = await uiDialog_Select.Show(loc_button_region.GetText(), list, selectedRegion);

            if (result?.Value is string region && !string.Equals(region, selectedRegion, StringComparison.OrdinalIgnoreCase))
            {
                selectedRegion = region;
                await Server_LoadYear();
            }
        }
        catch (Exception ex)
        {
            await uiDialog_Error.Show(ex);
        }
    }

    private void Tile_SelectYear(uiButton b) => _ = ToolYearAsync();

    private async Task ToolYearAsync()
    {
        try
        {
            var country = tool_country;

            // Uses the country's YearFrom and YearTo when set, else a window around the selected
            // year; with no range and selected year Y the dialog lists Y-2 through Y+10, 13
            // entries. Item values are ints, which the result check below relies on.
            var first = country?.YearFrom > 0 ? country.YearFrom : selectedYear - 2;
            var last = country?.YearTo > 0 ? country.YearTo : selectedYear + 10;

            var years = Enumerable.Range(first, last - first + 1).Select(y => new uiSelectItem(y.ToString(), y)).ToList();
            var result = await uiDialog_Select.Show(loc_button_year.GetText(), years, selectedYear);

            if (result?.Value is int year && year != selectedYear)
            {
                selectedYear = year;
                await Server_LoadYear();
            }
        }
        catch (Exception ex)
        {
            await uiDialog_Error.Show(ex);
        }
    }

    private void Tile_Country(uiButton b) => _ = ToolShowCountryOverridesAsync();

    private async Task ToolShowCountryOverridesAsync()
    {
        try
        {
            // Does nothing when the country has no overrides; otherwise, after confirmation, the
            // whole country entry is removed and the rest is saved.
            var country = overrides.Find(selectedCountry);

            if (country is null || country.Overrides.Count == 0)
                return;

            if (!await uiDialog_Confirm.Show(loc_prompt_overrides.GetText(null, [bbLocParam.Text(ToolCountryText(selectedCountry))])))
                return;

            overrides.Countries.Remove(country);
            await Server_SaveAsync();
        }
        catch (Exception ex)
        {
            await uiDialog_Error.Show(ex);
        }
    }

    private static readonly bbLoc loc = new("CONFIGURE_HOLIDAYS", "ConfigureHolidays", bbLocalizationPriority.Normal, a.nj.쮫쮖());
    private static readonly bbLoc loc_text_select = new("TEXT_SELECT", "What is on which date?", bbLocalizationPriority.Normal, a.nj.쮫쮏());
    private static readonly bbLoc loc_text_year = new("TEXT_YEAR", "Holidays in {0}", bbLocalizationPriority.Normal, a.nj.쮫쮠());

    #region BUTTONS

    private static readonly bbLoc loc_tile_choose_country = new(a.nj.쮫쯲(), a.nj.쮫쯹(), bbLocalizationPriority.Normal, a.nj.쮫쮧());
    private static readonly bbLoc loc_tile_choose_region = new(a.nj.쮫쮋(), a.nj.쮫쯩(), bbLocalizationPriority.Normal, a.nj.쮫쮐());
    private static readonly bbLoc loc_tile_choose_year = new(a.nj.쮫쯗(), a.nj.쮫쯋(), bbLocalizationPriority.Normal, a.nj.쮫쮭());

    #endregion

    #region TILES

    private static readonly bbLoc tile_whole_country = new("TILE_WHOLE_COUNTRY", "Whole Country", bbLocalizationPriority.Normal, a.nj.쮫쯭());
    private static readonly bbLoc loc_button_country = new("BUTTON_COUNTRY", "Country", bbLocalizationPriority.Normal, a.nj.쮫쯝());
    private static readonly bbLoc loc_button_region = new("BUTTON_REGION", "Region", bbLocalizationPriority.Normal, a.nj.쮫쯴());
    private static readonly bbLoc loc_button_year = new("BUTTON_YEAR", "Year", bbLocalizationPriority.Normal, a.nj.쮫쯁());
    private static readonly bbLoc tile_no_holidays = new("TILE_NO_HOLIDAYS", "No Holidays", bbLocalizationPriority.Normal, a.nj.쮫쯂());
    private static readonly bbLoc tile_moved = new("TILE_MOVED", "Moved", bbLocalizationPriority.Normal, a.nj.쮫쮸());
    private static readonly bbLoc tile_custom = new("TILE_CUSTOM", "Custom", bbLocalizationPriority.Normal, a.nj.쮫쯆());
    private static readonly bbLoc text_availability = new("TEXT_AVAILABILITY", "{0} - {1}", bbLocalizationPriority.Normal, a.nj.쮫쮿());
    private static readonly bbLoc tile_weekly = new("TILE_WEEKLY", "Weekly", bbLocalizationPriority.Normal, a.nj.쮫쮒());
    private static readonly bbLoc loc_button_reset = new(a.nj.쯼쯬(), a.nj.쯼쮲(), bbLocalizationPriority.Normal, a.nj.쯼쮝());

    #endregion

    /// <summary>
    /// Keeps Remove overrides dated in the selected year whose region is null, the whole-country
    /// value, or the selected region ignoring case, so a whole-country removal is listed under
    /// every region.
    /// </summary>
    private bool Tool_FindVoverridesYear(HolidayOverride o) =>
        o.Kind == HolidayOverrideKind.Remove
        && o.Date.Year == selectedYear
        && ((o.Region ?? a.nj.쮲()) == a.nj.쮲() || string.Equals(o.Region, selectedRegion, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Same region rule for RemoveWeekly overrides, with no year check because they apply on a
    /// weekday rather than a date.
    /// </summary>
    private bool Tol_FindVoverridesRegional(HolidayOverride o) =>
          o.Kind == HolidayOverrideKind.RemoveWeekly
          && ((o.Region ?? a.nj.쮲()) == a.nj.쮲() || string.Equals(o.Region, selectedRegion, StringComparison.OrdinalIgnoreCase));

    #endregion

}
