/*
 * Loads the signed-in user's company, the regulation catalog, the holiday country list, a
 * driver-regulation baseline and the statement night settings in one concurrent batch, then fills
 * a form dialog from them. Changing the address country can copy it into the regulation country. A
 * new regulation country reloads that country's default time zone and regulation selections,
 * asking first when formDirty marks them as edited. The suppressDirty flag is raised around
 * programmatic combo and list changes so the change handlers do not treat them as user edits. Save
 * validates the input, confirms changed defaults, then writes the company and the night settings
 * in that order.
 */
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.API.Localization;
using lornerex.NorvaBex.App.Utils;

namespace lornerex.NorvaBex.App.User;

/// <summary>
/// Modal dialog for editing the signed-in user's company: company and contact
/// data, the regulation country with its default regulations, and the
/// statement night-time settings.
/// </summary>
internal class CompanyAdd : uiWnd
{
    static readonly bbLoc loc_Title = new bbLoc(
        "CMP",
        "New company",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_Company = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_Name = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_Tax = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_VAT = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_Street = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_City = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_ZIP = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_Contact = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_Phone = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_Email = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_ButtonCancel = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_ButtonSave = new bbLoc(
        "CMP.BT",
        "Save",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_Regulations = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_Country_Regulations = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_Country = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_SelectCountry = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_TimeZone = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_SelectTimeZone = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_EU = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_WT = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_WT_Empty = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_Driver_Empty = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_NightTimes = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_NightTimesInfo = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_NightTimesHint = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    /// <summary>
    /// Shown on save when StatementSettings.TryParseNight rejects the night-times text.
    /// </summary>
    static readonly bbLoc loc_Err_Start = new bbLoc(
        "CMP.ERR.2",
        "Night start time (format HH:mm)",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_Driver = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_RegulationsInfo = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_Defaults_Differ = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_Defaults_Match = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_CountryNote = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    /// <summary>
    /// Shown on save when the regulation country or the set of selected default regulations differs
    /// from what was loaded.
    /// </summary>
    static readonly bbLoc loc_Err_ResetConfirm = new bbLoc(
        "CMP.ERR.3",
        "Global defaults do not match the selected country. Reset the company defaults to the country defaults?",
        bbLocalizationPriority.Normal,
        ""
    );

    static readonly bbLoc loc_ButtonConfirm = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    /// <summary>
    /// Shown on save when the company name field is empty.
    /// </summary>
    static readonly bbLoc loc_Err_Name = new bbLoc(
        "CMP.ERR.1",
        "Company name is not set",
        bbLocalizationPriority.Normal,
        ""
    );

    /// <summary>
    /// Confirmation text asked before country defaults overwrite selections that formDirty marks as
    /// edited.
    /// </summary>
    static readonly bbLoc loc_ApplyCountryDefaults = new bbLoc(
        "",
        "",
        bbLocalizationPriority.Normal,
        ""
    );

    /// <summary>
    /// Regulation country codes for which RefreshCountryNote makes uiCountryNote visible.
    /// </summary>
    static readonly HashSet<string> specialRegulationCountries = new() { "", "", "" };

    /// <summary>
    /// Fixed Time stamped on every regulation entry built by RegulationSelections, so it is also
    /// part of each fingerprint compared on save.
    /// </summary>
    static readonly DateTime regulationReferenceTime = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// A stored company name equal to this value is shown as an empty name field, so Save's name
    /// check treats it as not set.
    /// </summary>
    static readonly string defaultCompanyName = "";

    uiControlText uiCB_Name;
    uiControlText uiCB_Tax;
    uiControlText uiCB_VAT;
    uiControlText uiCB_Street;
    uiControlText uiCB_City;
    uiControlText uiCB_Zip;
    uiControlText uiCB_Phone;
    uiControlText uiCB_Email;
    uiControlText uiCB_NightTimes;

    uiControlCombo uiCB_Country;
    uiControlCombo uiCB_Country_Regulations;
    uiControlCombo uiCB_TimeZone;
    RegulationListBox uiCB_EU;
    RegulationListBox uiCB_WT;
    RegulationListBox uiCB_Driver;
    uiNote uiCB_Changed;
    uiNote uiCountryNote;

    FormBuilder form;

    /// <summary>
    /// Company as loaded; OnButtonSave writes the form values into this same object before sending
    /// it.
    /// </summary>
    CompanyDetails companyDetails = new();
    /// <summary>
    /// Regulations the lists can offer; also used to look up the group of a regulation name in
    /// RegulationGroupForSelected.
    /// </summary>
    RegulationInfo[] regulationCatalog = Array.Empty<RegulationInfo>();
    /// <summary>
    /// Country codes offered by both country combos, in the order the holiday service returned
    /// them.
    /// </summary>
    List<string> holidayCountryCodes = new();
    /// <summary>
    /// Driver regulation name taken from the defaults loaded at startup; RefreshDefaultsNoteAsync
    /// compares each selected country's driver default against it.
    /// </summary>
    string defaultDriverRegulation = "";
    /// <summary>
    /// Raised while code sets combo or list values, so the change handlers skip copying countries,
    /// reloading defaults and marking the form dirty.
    /// </summary>
    bool suppressDirty;
    /// <summary>
    /// True once the regulation selections count as edited (stored company defaults, a user
    /// time-zone change or any list change); ApplyCountryDefaultsAsync then asks before overwriting
    /// them.
    /// </summary>
    bool formDirty;

    public CompanyAdd(string? uiID = null, uiStyle? uiStyle = null) : base(uiID, uiStyle) {
        LoadTemplate();
    }

    /// <summary>
    /// Builds the three sections and buttons. RefreshCountryNote runs last because it needs both
    /// uiCB_Changed and uiCountryNote to exist.
    /// </summary>
    void LoadTemplate() {
        SetTitle((string)loc_Title);
        form = new FormBuilder(this);

        var uiCompany = form.AddSection(loc_Company, null, false, false);
        uiCB_Name = uiCompany.AddText(loc_Name, null);
        uiCB_Tax = uiCompany.AddText(loc_Tax, null);
        uiCB_VAT = uiCompany.AddText(loc_VAT, null);
        uiCB_Street = uiCompany.AddText(loc_Street, null);
        uiCB_City = uiCompany.AddText(loc_City, null);
        uiCB_Zip = uiCompany.AddText(loc_ZIP, null);
        uiCB_Country = uiCompany.AddCombo(loc_Country, loc_SelectCountry);
        uiCB_Country.Setup.OnChanged(OnCountryChanged);

        var uiContact = form.AddSection(loc_Contact, null, false, false);
        uiCB_Phone = uiContact.AddText(loc_Phone, null);
        uiCB_Email = uiContact.AddText(loc_Email, null);

        var uiRegulations = form.AddSection(loc_Regulations, null, false, false);
        uiRegulations.AddNote(loc_RegulationsInfo);
        uiCB_Country_Regulations = uiRegulations.AddCombo(loc_Country_Regulations, loc_SelectCountry);
        uiCB_Country_Regulations.Setup.OnChanged(OnCountryRegulationsChanged);
        uiCB_TimeZone = uiRegulations.AddCombo(loc_TimeZone, loc_SelectTimeZone);
        uiCountryNote = uiRegulations.AddNote(loc_CountryNote);
        uiCB_EU = new RegulationListBox(uiRegulations, loc_EU, RegulationGroup.EU);
        // The WT list is built with the EU group; ApplyDefaults fills it from EU-group entries
        // with the Secondary scope.
        uiCB_WT = new RegulationListBox(uiRegulations, loc_WT, RegulationGroup.EU);
        uiCB_Driver = new RegulationListBox(uiRegulations, loc_Driver, RegulationGroup.Driver);
        uiCB_Changed = uiRegulations.AddNote(null);
        uiCB_NightTimes = uiRegulations.AddText(loc_NightTimes, loc_NightTimesHint);
        uiRegulations.AddNote(loc_NightTimesInfo);
        uiCB_TimeZone.Setup.OnChanged(OnTimeZoneChanged);
        // Any change in one of the three regulation lists marks the form dirty, whether or not
        // suppressDirty is raised.
        foreach (var list in new[] { uiCB_EU, uiCB_WT, uiCB_Driver }) {
            list.OnChanged(OnRegulationListChanged);
        }

        form.AddButton(loc_ButtonCancel, OnButtonCancel, "");
        form.AddButton(loc_ButtonSave, OnButtonSave, "");

        RefreshCountryNote();
    }


    /// <summary>
    /// Starts the load without awaiting it; LoadCompanyAsync shows its own error dialog on failure.
    /// </summary>
    public override void Initialize() {
        base.Initialize();
        _ = LoadCompanyAsync();
    }

    protected override void OnLocalize() {
        SetTitle((string)loc_Title);
        // Skips the refresh when the controls have not been built yet.
        if (uiCB_Email == null) return;
        _ = RefreshLocalizedValues();
    }

    async Task LoadCompanyAsync() {
        if (UserApi.GetInterface() == null) return;
        try {
            // All five requests are started before any is awaited, so they run concurrently. If
            // one fails, WhenAll throws and none of the fields are filled.
            var vCompany = UserApi.GetInterface().CompanyLoad(new API_CompanyLoad_Request { Token = UserApi.GetToken() });
            var vReg     = UserApi.GetInterface().RegulationsLoad(new API_RegulationsLoad_Request { Token = UserApi.GetToken() });
            var vHol     = UserApi.GetInterface().HolidayCountriesLoad(new API_HolidayCountriesLoad_Request { Token = UserApi.GetToken() });
            var vReg1    = UserApi.GetInterface().RegulationsDefaultLoad(new API_RegulationsDefaultLoad_Request { Token = UserApi.GetToken(), CountryCode = "" });
            var vSettings = UserApi.GetInterface().SettingLoad<StatementSettings>(UserApi.GetToken(), StatementSettings.Descriptor);

            await Task.WhenAll(vCompany, vReg, vHol, vReg1, vSettings);

            companyDetails = vCompany.Result.Company ?? new();
            regulationCatalog = vReg.Result.Regulations ?? Array.Empty<RegulationInfo>();
            holidayCountryCodes = vHol.Result.Countries.Select(it => it.Code).ToList();
            // The baseline is read from the default regulations requested without a country code.
            defaultDriverRegulation = DriverRegulationName(vReg1.Result.Regulations);

            // Text fields are filled from the company record; the name matching defaultCompanyName
            // is blanked.
            uiCB_Name.Value = companyDetails.Name == defaultCompanyName ? "" : companyDetails.Name;
            uiCB_Tax.Value = companyDetails.TaxNumber;
            uiCB_VAT.Value = companyDetails.VATNumber;

            var vAddress = companyDetails.Address ?? new Address();
            uiCB_Street.Value = vAddress.Street;
            uiCB_City.Value = vAddress.City;
            uiCB_Zip.Value = vAddress.ZipCode;

            uiCB_Phone.Value = companyDetails.Phone;
            uiCB_Email.Value = companyDetails.Email;

            var vSettingsValue = vSettings.Result;
            uiCB_NightTimes.Value = StatementSettings.FormatNight(vSettingsValue.NightBegin, vSettingsValue.NightEnd);

            // Choices are filled before the combos get their values, so FillCountryCombo keeps the
            // stored codes even when they are not in the holiday list.
            FillChoices();
            // Setting the two country combos here must not trigger CopyCountryToRegulations or a
            // country-defaults reload, so suppressDirty covers both assignments.
            suppressDirty = true;
            uiCB_Country.Value = vAddress.CountryCode;
            uiCB_Country_Regulations.Value = companyDetails.CountryCode;
            suppressDirty = false;

            var vDefaults = companyDetails.DefaultRegulations ?? new();
            // Stored company defaults win and count as edited, so a later country change asks
            // before replacing them. With none stored, the regulation country's defaults are
            // loaded and formDirty ends false.
            formDirty = vDefaults.Count > 0;
            if (vDefaults.Count > 0) {
                ApplyDefaults(vDefaults);
            } else {
                await LoadCountryDefaultsAsync(companyDetails.CountryCode);
            }
            await RefreshDefaultsNoteAsync();
        } catch (Exception exc) {
            await uiDialog_Error.Show(exc);
        }
    }

    /// <summary>
    /// Rebuilds every choice list while keeping the current selections; suppressDirty is lowered in
    /// finally even if a fill throws.
    /// </summary>
    void FillChoices() {
        suppressDirty = true;
        try {
            FillCountryCombo(uiCB_Country);
            FillCountryCombo(uiCB_Country_Regulations);

            // The selected zone is saved before the item list is cleared and then restored.
            // SpliceTimeZoneOption adds it back when it is not among bbTimeZones.EuropeIds.
            var timeZone = uiCB_TimeZone.Value;
            uiCB_TimeZone.Items.Clear();
            foreach (var it in bbTimeZones.EuropeIds) {
                uiCB_TimeZone.Items.Add(new uiComboItem(it, bbTimeZones.GetDisplayName(it)));
            }
            uiCB_TimeZone.Value = timeZone;
            SpliceTimeZoneOption(timeZone);

            FillRegulationList(uiCB_EU, null);
            // WT and Driver get a leading blank entry with an empty key, so "no regulation" can be
            // selected; the EU list has none.
            FillRegulationList(uiCB_WT, loc_WT_Empty.GetText());
            FillRegulationList(uiCB_Driver, loc_Driver_Empty.GetText());
        } finally {
            suppressDirty = false;
        }
    }

    /// <summary>
    /// Items are sorted by localized country name. A previous value missing from the holiday list
    /// is appended at the end, so an existing selection stays selectable.
    /// </summary>
    void FillCountryCombo(uiControlCombo combo) {
        var previous = combo.Value;
        combo.Items.Clear();
        foreach (var it in holidayCountryCodes.OrderBy(CountryNameForCode)) {
            combo.Items.Add(new uiComboItem(it, CountryNameForCode(it)));
        }
        if (!string.IsNullOrEmpty(previous) && !holidayCountryCodes.Contains(previous)) {
            combo.Items.Add(new uiComboItem(previous, CountryNameForCode(previous)));
        }
        combo.Value = previous;
    }

    /// <summary>
    /// The list gets the current catalog and regulation country, then its entries are cleared,
    /// given the optional blank entry and rebuilt.
    /// </summary>
    void FillRegulationList(RegulationListBox list, string? emptyCaption) {
        list.SetCatalog(regulationCatalog);
        list.Country = uiCB_Country_Regulations.Value;
        list.Entries.Clear();
        if (emptyCaption != null) {
            list.Entries.Add(("", emptyCaption));
        }
        list.RebuildItems();
    }

    /// <summary>
    /// Adds a zone missing from the combo, so a stored zone outside the standard list can still be
    /// shown; empty codes and zones already present are ignored.
    /// </summary>
    void SpliceTimeZoneOption(string code) {
        if (string.IsNullOrEmpty(code) || uiCB_TimeZone.Items.Any(it => it.Key == code)) return;
        uiCB_TimeZone.Items.Add(new uiComboItem(code, bbTimeZones.GetDisplayName(code)));
    }

    /// <summary>
    /// Falls back to the raw code when locNations has no entry or its text is empty.
    /// </summary>
    static string CountryNameForCode(string code) {
        var geo = locNations.GetByAlpha2(code)?.GetText();
        return string.IsNullOrEmpty(geo) ? code : geo;
    }

    /// <summary>
    /// Looks up a regulation name in the catalog; a name not found there yields
    /// RegulationGroup.Unknown.
    /// </summary>
    RegulationGroup RegulationGroupForSelected(string code) {
        return regulationCatalog.FirstOrDefault(it => it.Name == code)?.Group ?? RegulationGroup.Unknown;
    }

    /// <summary>
    /// Returns the first entry whose catalog group is Driver, or an empty name when none matches.
    /// </summary>
    string DriverRegulationName(List<DriverRegulation> regulations) {
        return regulations.FirstOrDefault(d => RegulationGroupForSelected(d.RegulationName) == RegulationGroup.Driver)?.RegulationName ?? "";
    }

    void ApplyDefaults(List<DriverRegulation> regulations) {
        suppressDirty = true;
        try {
            // The time zone comes from the first entry with a non-empty TimeZoneID, or is empty
            // when there is none.
            var timeZone = regulations.FirstOrDefault(d => !string.IsNullOrEmpty(d.TimeZoneID))?.TimeZoneID ?? "";
            SpliceTimeZoneOption(timeZone);
            uiCB_TimeZone.Value = timeZone;

            // EU entries are split by scope: Primary fills the EU list and Secondary fills the WT
            // list, with the first match winning in each case.
            uiCB_EU.Value = regulations.FirstOrDefault(d => RegulationGroupForSelected(d.RegulationName) == RegulationGroup.EU && d.RegulationScope == RegulationScope.Primary)?.RegulationName ?? "";
            uiCB_WT.Value = regulations.FirstOrDefault(d => RegulationGroupForSelected(d.RegulationName) == RegulationGroup.EU && d.RegulationScope == RegulationScope.Secondary)?.RegulationName ?? "";
            uiCB_Driver.Value = DriverRegulationName(regulations);
        } finally {
            suppressDirty = false;
        }
    }

    /// <summary>
    /// Replaces the selections with the given country's defaults. formDirty is reset afterwards
    /// because the list change handlers set it while ApplyDefaults runs.
    /// </summary>
    async Task LoadCountryDefaultsAsync(string? countryCode) {
        var defaults = await UserApi.GetInterface().RegulationsDefaultLoad(new API_RegulationsDefaultLoad_Request {
            Token = UserApi.GetToken(),
            CountryCode = countryCode ?? "",
        });
        ApplyDefaults(defaults.Regulations ?? new());
        formDirty = false;
    }

    /// <summary>
    /// Copies the address country into the regulation country only when the address country is set
    /// and no regulation country is chosen yet. The copy runs under suppressDirty, so
    /// SyncRegulationCountry does not start a second reload; the reload is started here instead.
    /// </summary>
    void CopyCountryToRegulations() {
        if (suppressDirty) return;
        var country = uiCB_Country.Value ?? "";
        if (string.IsNullOrEmpty(country) || !string.IsNullOrEmpty(uiCB_Country_Regulations.Value)) return;
        suppressDirty = true;
        uiCB_Country_Regulations.Value = country;
        suppressDirty = false;
        _ = ApplyCountryDefaultsAsync();
    }

    /// <summary>
    /// The lists always follow the new regulation country. The defaults reload is skipped while
    /// suppressDirty is raised, for example during loading or the copy in CopyCountryToRegulations.
    /// </summary>
    void SyncRegulationCountry() {
        foreach (var list in new[] { uiCB_EU, uiCB_WT, uiCB_Driver }) {
            list.Country = uiCB_Country_Regulations.Value;
        }
        if (suppressDirty) return;
        _ = ApplyCountryDefaultsAsync();
    }

    async Task ApplyCountryDefaultsAsync() {
        if (UserApi.GetInterface() == null) return;
        try {
            var country = uiCB_Country_Regulations.Value ?? "";
            // Without edits the defaults load silently; with edits the user must confirm. Either
            // way the defaults note is refreshed.
            var apply = !formDirty || await uiDialog_Confirm.Show(loc_ApplyCountryDefaults.GetText(), null, null);
            if (apply) {
                await LoadCountryDefaultsAsync(country);
            }
            await RefreshDefaultsNoteAsync();
        } catch (Exception exc) {
            await uiDialog_Error.Show(exc);
        }
    }

    /// <summary>
    /// Hides the defaults note, which RefreshDefaultsNoteAsync shows again after a successful
    /// check. The country note is visible only for codes in specialRegulationCountries.
    /// </summary>
    void RefreshCountryNote() {
        uiCB_Changed.SetVisible(false);
        uiCountryNote.SetVisible(specialRegulationCountries.Contains(uiCB_Country_Regulations?.Value ?? ""));
    }

    /// <summary>
    /// The note stays hidden when no regulation country is set. Otherwise it reports whether that
    /// country's default driver regulation equals defaultDriverRegulation.
    /// </summary>
    async Task RefreshDefaultsNoteAsync() {
        var country = uiCB_Country_Regulations.Value ?? "";
        RefreshCountryNote();
        if (string.IsNullOrEmpty(country) || UserApi.GetInterface() == null) return;

        var defaults = await UserApi.GetInterface().RegulationsDefaultLoad(new API_RegulationsDefaultLoad_Request {
            Token = UserApi.GetToken(),
            CountryCode = country,
        });
        var differs = DriverRegulationName(defaults.Regulations ?? new()) != defaultDriverRegulation;
        uiCB_Changed.SetText(differs ? loc_Defaults_Differ.GetText() : loc_Defaults_Match.GetText());
        uiCB_Changed.SetVisible(true);
    }

    /// <summary>
    /// Builds the entries to store from the three lists, all sharing the selected time zone and
    /// regulationReferenceTime. Empty selections are skipped; for example, EU and Driver set with
    /// WT blank yields two Primary entries.
    /// </summary>
    List<DriverRegulation> RegulationSelections() {
        var result = new List<DriverRegulation>();
        var timeZone = uiCB_TimeZone.Value ?? "";

        AddRegulation(uiCB_EU.Value, RegulationScope.Primary);
        AddRegulation(uiCB_WT.Value, RegulationScope.Secondary);
        AddRegulation(uiCB_Driver.Value, RegulationScope.Primary);

        void AddRegulation(string? code, RegulationScope scope) {
            if (string.IsNullOrEmpty(code)) return;
            result.Add(new DriverRegulation { Time = regulationReferenceTime, TimeZoneID = timeZone, RegulationName = code, RegulationScope = scope });
        }

        return result;
    }

    /// <summary>
    /// Turns a defaults list into a comparable string in which entry order does not matter. For
    /// example, scope Primary, name A, zone Europe/Berlin at regulationReferenceTime becomes
    /// "Primary|A|Europe/Berlin|2020-01-01T00:00:00.0000000Z". Entries are sorted and joined with
    /// ';', and a null list gives an empty string.
    /// </summary>
    static string FingerprintDefaults(List<DriverRegulation>? regulations) {
        return string.Join(";",
            (regulations ?? new List<DriverRegulation>())
                .Select(d => $"{d.RegulationScope}|{d.RegulationName}|{d.TimeZoneID}|{d.Time:O}")
                .OrderBy(it => it)
        );
    }

    /// <summary>
    /// Checks run in order: company name, regulation country, then the night window, then a
    /// confirmation when the country or the default regulations changed. Any failed check or declined confirmation
    /// returns before the company object is touched, so nothing is saved.
    /// </summary>
    async void OnButtonSave(uiButton a) {
        try {
            if (string.IsNullOrEmpty(uiCB_Name.Value)) {
                await uiDialog_Message.Show(this, loc_Err_Name.GetText());
                return;
            }
            if (string.IsNullOrEmpty(uiCB_Country_Regulations.Value)) {
                await uiDialog_Message.Show(this, loc_SelectCountry.GetText());
                return;
            }
            if (!StatementSettings.TryParseNight(uiCB_NightTimes.Value, out var nightBegin, out var nightEnd)) {
                await uiDialog_Message.Show(this, loc_Err_Start.GetText());
                return;
            }

            var selections = RegulationSelections();
            // Compares the regulation country and the order-independent fingerprints with the
            // loaded company. Because Time is part of the fingerprint, stored entries with a
            // different Time also count as changed.
            var defaultsChanged = (uiCB_Country_Regulations.Value ?? "") != (companyDetails.CountryCode ?? "")
                || FingerprintDefaults(selections) != FingerprintDefaults(companyDetails.DefaultRegulations);
            if (defaultsChanged) {
                var confirmed = await uiDialog_Confirm.Show(loc_Err_ResetConfirm.GetText(), loc_ButtonConfirm.GetText(), loc_ButtonCancel.GetText());
                if (!confirmed) return;
            }

            companyDetails.Name = uiCB_Name.Value ?? "";
            companyDetails.TaxNumber = uiCB_Tax.Value ?? "";
            companyDetails.VATNumber = uiCB_VAT.Value ?? "";
            companyDetails.CountryCode = uiCB_Country_Regulations.Value ?? "";
            companyDetails.DefaultRegulations = selections;
            companyDetails.Phone = uiCB_Phone.Value ?? "";
            companyDetails.Email = uiCB_Email.Value ?? "";
            // The address is created when missing, and the address country comes from the address
            // combo, not from the regulation country.
            companyDetails.Address ??= new Address();
            companyDetails.Address.Street = uiCB_Street.Value ?? "";
            companyDetails.Address.City = uiCB_City.Value ?? "";
            companyDetails.Address.ZipCode = uiCB_Zip.Value ?? "";
            companyDetails.Address.CountryCode = uiCB_Country.Value ?? "";

            // The company is saved before the night settings. If the settings save fails, the
            // company change is already sent and the dialog stays open with the error.
            await UserApi.GetInterface().CompanySave(new API_CompanySave_Request {
                Token = UserApi.GetToken(),
                Company = companyDetails,
            });

            await UserApi.GetInterface().SettingSave(UserApi.GetToken(), StatementSettings.Descriptor, new StatementSettings {
                NightBegin = nightBegin,
                NightEnd = nightEnd,
            });

            // The dialog closes only after both saves succeed.
            GetDialog()?.Close();
        } catch (Exception exc) {
            await uiDialog_Error.Show(exc);
        }
    }

    /// <summary>
    /// Reloads the catalog so regulation names follow the new language, then refills the choices
    /// and the defaults note.
    /// </summary>
    async Task RefreshLocalizedValues() {
        if (UserApi.GetInterface() == null) return;
        try {
            var response = await UserApi.GetInterface().RegulationsLoad(new API_RegulationsLoad_Request { Token = UserApi.GetToken() });
            regulationCatalog = response.Regulations ?? Array.Empty<RegulationInfo>();
            FillChoices();
            await RefreshDefaultsNoteAsync();
        } catch {
        }
    }

    void OnCountryChanged(uiControlCombo x) {
        CopyCountryToRegulations();
    }

    void OnCountryRegulationsChanged(uiControlCombo x) {
        SyncRegulationCountry();
    }

    /// <summary>
    /// Only time-zone changes made by the user mark the selections as edited.
    /// </summary>
    void OnTimeZoneChanged(uiControlCombo x) {
        if (!suppressDirty) {
            formDirty = true;
        }
    }

    void OnRegulationListChanged(RegulationListBox x) {
        formDirty = true;
    }

    /// <summary>
    /// Closes without saving anything.
    /// </summary>
    void OnButtonCancel(uiButton a) {
        GetDialog()?.Close();
    }
}
