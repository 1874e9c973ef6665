/*
 * A fullscreen dialog that edits one driver's master data. It shows read-only name and birth
 * fields, editable contact and employment dates, document numbers and validity dates, a time-zone
 * combo and three regulation combos. The constructor builds the controls through init. Load then
 * stores the driver identity and starts loadData, which fetches the driver, the regulation catalog
 * and the company at the same time. After that, updateInterface fills the combos and fillItem
 * copies the driver into the controls. onSaveChanges writes the edits back into that same Driver
 * object, rebuilds its regulations through clearRegulationSettings and sends it, with the
 * curCanEdit flags set in fillItem deciding which regulation kinds may be rewritten.
 */
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.API.Localization;

namespace App;

class DialogDriverDataEdit : DialogAppFullscreen {
    /// <summary>
    /// Value that stands for "no own value, use the default" in the time-zone and regulation
    /// combos. It is also the placeholder for missing names and the TimeZoneID of regulations added
    /// on save; a selected wildcard time zone is stored as an empty string.
    /// </summary>
    const string kWildcard = "*";

    /// <summary>
    /// init runs after the base constructor, so every control field is assigned before Load or a
    /// localization change can reach it.
    /// </summary>
    public DialogDriverDataEdit(string? caption = null, uiStyle? styles = null)
        : base(caption, styles) => init();

    /// <summary>
    /// Formats a localized text with the given parameters, passing null as the first GetText
    /// argument.
    /// </summary>
    static string locText( bbLoc loc, params bbLocParam[] pars ) => loc.GetText( null, pars.ToList() );

    /// <summary>
    /// Builds the group panels and their controls; the save button is assigned last, and
    /// OnLocalizationChanged relies on that to tell whether construction has finished.
    /// </summary>
    void init() {
        Caption(locPage_MasterData.GetText());
        editor = new UIEditHelper( this );

        // Personální údaje
        uiGroupPanel gPers = editor.AddGroupPanel(locGroup_Personal);
        // Name and birthday are display-only; onSaveChanges never writes them back, and only email
        // and phone from this group are saved.
        edFirstName = gPers.Add<uiControlText>(locFirstName, obj => obj.Setup.IsReadOnly( true ));
        edSurname = gPers.Add<uiControlText>(locSurname, obj => obj.Setup.IsReadOnly( true ));
        edBirthday = gPers.Add<uiControlDateTime>( locBirthday, obj => obj.Setup.IsReadOnly( true ));
        edEmail = gPers.Add<uiControlText>(locEmail, obj => obj.Setup.Hint( "" ));
        edPhone = gPers.Add<uiControlText>(locPhone, obj => obj.Setup.Hint( "" ));

        // Zaměstnání
        uiGroupPanel gJob = editor.AddGroupPanel(locGroup_Company);
        // Both employment dates are UTC-valued; the start date is required at save time.
        edEmployStart = gJob.Add<uiControlDateTime>(locEmployStart, obj => obj.Setup.IsUtcValue( true ));
        // LocBind hands the localized text to the callback, which applies it to the control's
        // setup (here the calendar caption).
        edEmployStart.LocBind( locEmployStart_Calendar, txt => edEmployStart.Setup.CalendarCaption( txt ) );
        edEmployEnd = gJob.Add<uiControlDateTime>(locEmployEnd, obj => obj.Setup.IsUtcValue( true ));
        edEmployEnd.LocBind( locEmployEnd_Hint    , txt => edEmployEnd.Setup.Hint          ( txt ) );
        edEmployEnd.LocBind( locEmployEnd_Calendar, txt => edEmployEnd.Setup.CalendarCaption( txt ) );

        // Regulace u řidiče
        uiGroupPanel gReg = editor.AddGroupPanel( locGroupRegLoc );
        gReg.AddNote( locRegulation_Info );
        // Its items are built in updateInterface, not here, because the first item's label depends
        // on the loaded default regulations.
        edTimeZones = gReg.AddCombo( locTimeZoneAssigned );

        // The daily and break combos share the Working group and are told apart only by scope in
        // isDaily and isBreak; the card combo uses the Contextual group.
        smDailyLoc = new RegulationComboLogic( gReg, locSmDailyLoc, RegulationGroup.Working );
        smDailyLoc.Combo().Setup.Hint( locSmDailyLoc_Hint );
        smBreakLoc = new RegulationComboLogic( gReg, locSmBreakLoc, RegulationGroup.Working );
        smCardLoc  = new RegulationComboLogic( gReg, locSmCardLoc , RegulationGroup.Contextual );

        // Hidden until fillItem finds more than one regulation of some kind on the driver.
        noteMultipleRegulations = gReg.AddNote( locMultipleRegulations );
        noteMultipleRegulations.SetVisible( false );

        // Personální doklady
        uiGroupPanel gPersDoc = editor.AddGroupPanel( locGroup_PersonDoc, locGroup_PersonDoc_Hint );
        (edADRNumber, edADRValidUntil                                ) = AddDoc( gPersDoc, locADR             , false );
        (edProfessionalCardNumber, edProfessionalCardValidUntil      ) = AddDoc( gPersDoc, locProfessionalCard, false );
        (edDrivingLicenseNumber, edDrivingLicenseValidUntil          ) = AddDoc( gPersDoc, locDrivingLicense  , true );
        (edIdCardNumber, edIdCardValidUntil                          ) = AddDoc( gPersDoc, locIdCard          , false );
        (edPassportNumber, edPassportValidUntil                      ) = AddDoc( gPersDoc, locPassport        , false );
        // With two arguments, overload resolution picks the static AddDoc, because the
        // three-parameter overload would need its optional default, so these rows get a single
        // date control and no number field.
        edMedicalExamValidUntil = AddDoc(gPersDoc, locMedicalExamValidUntil );
        edPsychoTestValidUntil  = AddDoc(gPersDoc, locPsychoTestValidUntil );
        edNightWorkExamValidUntil  = AddDoc(gPersDoc, locNightWorkExamValidUntil );

        // The close button discards edits; only the save button writes anything.
        editor.AddButton( locClose, onClose, "" );
        btnSaveChanges = editor.AddButton( locSaveChanges, onSaveChanges, "" );
    }

    (uiControlText, uiControlDateTime) AddDoc( uiGroupPanel panel, bbLoc caption, bool isReadOnly = false ) {
        (uiControlText edNumber, uiControlDateTime edValidUntil) = panel.Add<uiControlText, uiControlDateTime>( caption,
                                                                        obj => { if (isReadOnly) { obj.Setup.IsReadOnly( true ); } },
                                                                        obj => obj.Setup.IsUtcValue( true ) );
        // The read-only number gets its own hint, so the field does not invite input it will
        // ignore.
        edNumber.LocBind( isReadOnly ? locDocNumberReadOnly_Hint : locDocNumber_Hint, txt => edNumber.Setup.Hint( txt ) );
        // The calendar caption embeds the document's caption text, so each validity calendar names
        // its document.
        edValidUntil.LocBind( locValidUntil_Hint, txt => edValidUntil.Setup.Hint( txt )
                                                                      .CalendarCaption( locText( locValidUntil_Calendar, bbLocParam.Text( caption.GetText() ) ) ) );
        return (edNumber, edValidUntil);
    }

    /// <summary>
    /// Date-only row for checks that have no document number, with a calendar caption built the
    /// same way as for documents.
    /// </summary>
    static uiControlDateTime AddDoc( uiGroupPanel panel, bbLoc caption ) {
        uiControlDateTime edDate = panel.Add<uiControlDateTime>( caption, obj => obj.Setup.IsUtcValue( true ) );
        edDate.LocBind( locDate_Hint, txt => edDate.Setup.Hint( txt )
                                                      .CalendarCaption( locText( locDate_Calendar, bbLocParam.Text( caption.GetText() ) ) ) );
        return edDate;
    }

    /// <summary>
    /// Before init has assigned the save button the controls are incomplete, so the rebuild is
    /// skipped. Afterwards updateInterface rebuilds the combo labels in the new language.
    /// </summary>
    protected override void OnLocalizationChanged() {
        Caption( locPage_MasterData );
        if (btnSaveChanges is null) { return; }
        updateInterface();
    }

    /// <summary>
    /// A passed driver is shown only until loadData replaces it with the server copy; if loadData
    /// exits early, the passed object stays the one that gets edited and saved.
    /// </summary>
    public void Load( string driverUUID, Driver? existingDriver = null ) {
        curDriverIdentity = driverUUID;
        Caption( locPage_MasterData.GetText() );
        curSelectedDriver = existingDriver;
        loadData();
    }

    // Načte ze serveru data konkrétního řidiče
    async void loadData() {
        // This is an async void method, so all failures must be handled inside it; without an
        // identity or API there is nothing to load.
        if (curDriverIdentity is null || api() is null) { return; }

        try {
            // The three requests run at the same time. Driver documents, data and evaluation are
            // not requested, and if any request throws, the catch shows the error and no control
            // is filled.
            Task<API_DriverLoad_Response>       driverTask      = api().DriverLoad( new API_DriverLoad_Request { Token = getToken(), DriverIdentity = curDriverIdentity, Documents=false, Data=false, Evaluation=false } );
            Task<API_RegulationsLoad_Response>  regulationsTask = api().RegulationsLoad( new API_RegulationsLoad_Request { Token = getToken() } );
            Task<API_CompanyLoad_Response>      companyTask     = api().CompanyLoad( new API_CompanyLoad_Request { Token = getToken() } );
            await Task.WhenAll( driverTask, regulationsTask, companyTask );

            curSelectedDriver       = driverTask.Result.Driver;
            curInterfaceRegulations = regulationsTask.Result.Regulations;
            // A missing company yields an empty country code and an empty default list instead of
            // null.
            CompanyDetails company  = companyTask.Result.Company ?? new CompanyDetails();
            actCountryCode          = company.CountryCode ?? string.Empty;
            curDefaultRegulations   = company.DefaultRegulations ?? [];

            // The country defaults are fetched only when the company has none, and only after the
            // company is known, because the request needs its country code.
            if (curDefaultRegulations.Count == 0) { curDefaultRegulations = (await api().RegulationsDefaultLoad( new API_RegulationsDefaultLoad_Request { Token = getToken(), CountryCode = company.CountryCode } )).Regulations ?? []; }

            // The combos are populated before fillItem assigns their values.
            updateInterface();

            if (curSelectedDriver != null) { fillItem( curSelectedDriver ); }
        }
        catch (Exception exc) {
            await uiDialog_Error.Show(exc);
        }
    }

    /// <summary>
    /// Looks up a regulation's group by name in the loaded catalog. An unknown name or a missing
    /// catalog gives default(RegulationGroup), which matches a group in the classifiers below only
    /// if that group is the enum's default value.
    /// </summary>
    RegulationGroup getRegGroup( string name ) => curInterfaceRegulations?.FirstOrDefault( it => it.Name == name )?.Group ?? default;

    static string localizeName( string name ) => locMessages.LocalizeNormName( name );

    /// <summary>
    /// Wraps a name in the regulation option text used to label wildcard items.
    /// </summary>
    static string regOption( string text ) => locText( locRegulation_RegOption, bbLocParam.Text( text ) );

    // Vrací název výchozí regulace daného druhu. pokud není, pak 'bez omezení'
    string getRegName( RegulationGroup group, RegulationScope scope ) {
        // Takes the first default regulation of the group and scope. For example, a default
        // Working regulation with Local scope labels the daily wildcard with its localized name;
        // if there is none, the "no limitation" text is used.
        DriverRegulation? existing = curDefaultRegulations.FirstOrDefault( it => getRegGroup( it.RegulationName ) == group && it.RegulationScope == scope );

        return (existing is null) ? locLabel_NoLimitation.GetText() : localizeName( existing.RegulationName );
    }

    /// <summary>
    /// Uses the first default regulation with a non-empty zone; if there is none, the wildcard is
    /// returned.
    /// </summary>
    string getDefaultTimeZone() => curDefaultRegulations.FirstOrDefault( it => !string.IsNullOrEmpty( it.TimeZoneID ) )?.TimeZoneID ?? kWildcard;

    void updateInterface() {
        // The catalog is null until loadData succeeds, for example when the language changes
        // before loading.
        if (curInterfaceRegulations is null) { return; }

        // The selection is kept across the rebuild so a language change does not reset the chosen
        // zone.
        string? oldTrzID = edTimeZones.Value;
        string defaultTimeZone = getDefaultTimeZone();
        edTimeZones.Items.Clear();
        // The first item keeps the wildcard value, and its label shows which zone the default
        // would give.
        edTimeZones.Items.Add( new uiComboItem( kWildcard, regOption( string.IsNullOrEmpty( defaultTimeZone ) ? kWildcard : bbTimeZones.GetDisplayName( defaultTimeZone ) ) ) );
        // System zones are listed by base UTC offset; OrderBy is stable, so zones with equal
        // offsets keep the system order.
        foreach (TimeZoneInfo item in TimeZoneInfo.GetSystemTimeZones().OrderBy( it => it.BaseUtcOffset )) {
            edTimeZones.Items.Add(  new uiComboItem( item.Id, bbTimeZones.GetDisplayName( item.Id ) ) );
        }

        edTimeZones.Value = oldTrzID;

        // The catalog, country code and extra items are reset on each logic before the wildcard
        // items are added again.
        foreach (RegulationComboLogic set in new[] { smDailyLoc, smBreakLoc, smCardLoc }) {
            set.UpdateRegulationInfos( curInterfaceRegulations );
            set.CountryCode = actCountryCode;
            set.ItemsAdditional.Clear();
        }

        // Each wildcard item is labelled with the default regulation that applies to that kind and
        // scope.
        smDailyLoc.ItemsAdditional.Add( (kWildcard, regOption( getRegName( RegulationGroup.Working, RegulationScope.Local      ) )) );
        smBreakLoc.ItemsAdditional.Add( (kWildcard, regOption( getRegName( RegulationGroup.Working, RegulationScope.Reference  ) )) );
        // The break combo gets a second extra item whose value is the Working group label; unlike
        // the wildcard, choosing it makes addRegulation store a regulation under that label.
        smBreakLoc.ItemsAdditional.Add( (RegulationGroup.Working.GetLabel()  , locLabel_NoLimitation.GetText()                   ) );
        smCardLoc .ItemsAdditional.Add( (kWildcard, regOption( getRegName( RegulationGroup.Contextual, RegulationScope.Local ) )) );

        // Items are rebuilt only after the extra items are in place.
        foreach (RegulationComboLogic set in new[] { smDailyLoc, smBreakLoc, smCardLoc }) {
            set.UpdateItems();
        }
    }

    // Naplní interface daty z driveru. Data na serveru.
    void fillItem( Driver drv ) {
        // Copies server data into the controls and decides per regulation kind whether it can be
        // edited.
        PersonalInformation       pInfo    = drv.PersonalInformation;
        DriverCompanyInformation? dcInfo   = drv.CompanyInformation;
        // The name fields show the wildcard when the value is missing.
        edFirstName.Value    = pInfo?.FullName?.FirstName ?? kWildcard;
        edSurname.Value      = pInfo?.FullName?.Surname ?? kWildcard;
        // DateTime.MinValue is treated as "not set" and shown as empty.
        edBirthday.Value     = (pInfo is not null && pInfo.DateOfBirth != DateTime.MinValue) ? pInfo.DateOfBirth : null;
        edEmail.Value        = pInfo?.Email;
        edPhone.Value        = pInfo?.Phone;
        edEmployStart.Value  = dcInfo?.EmploymentStartDate;
        // The end date uses the same MinValue rule through a pattern match on the nullable value.
        edEmployEnd.Value    = dcInfo?.EmploymentEndDate is { } endDate && endDate != DateTime.MinValue ? endDate : null;

        DriverDocuments drvDocs = drv.PersonalDocuments;
        // The licence number comes from DrivingLicenseInfo, not from the personal documents, and
        // shows the wildcard when that info is missing.
        edDrivingLicenseNumber.Value   = drv.DrivingLicenseInfo?.DrivingLicenseNumber ?? kWildcard;
        edADRNumber.Value                = drvDocs.AdrNumber;
        edADRValidUntil.Value            = drvDocs.AdrValidUntil;
        edProfessionalCardNumber.Value         = drvDocs.ProfessionalCardNumber;
        edProfessionalCardValidUntil.Value     = drvDocs.ProfessionalCardValidUntil;
        edDrivingLicenseValidUntil.Value = drvDocs.DrivingLicenseValidUntil;
        edIdCardNumber.Value          = drvDocs.IdCardNumber;
        edIdCardValidUntil.Value      = drvDocs.IdCardValidUntil;
        edPassportNumber.Value        = drvDocs.PassportNumber;
        edPassportValidUntil.Value    = drvDocs.PassportValidUntil;
        edMedicalExamValidUntil.Value = drvDocs.MedicalExamValidUntil;
        edPsychoTestValidUntil.Value  = drvDocs.PsychoTestValidUntil;
        edNightWorkExamValidUntil.Value  = drvDocs.NightWorkExamValidUntil;

        // A null list is treated as no regulations.
        List<DriverRegulation> allRegulations = drv.Regulations ?? [];

        // Extrahovat jednotlivé typy regulací
        List<DriverRegulation> dailyList   = allRegulations.Where( isDaily ).ToList();
        // The classification depends on the catalog loaded in loadData, since isDaily, isBreak and
        // isCard look up the group by name.
        List<DriverRegulation> breakList   = allRegulations.Where( isBreak ).ToList();
        List<DriverRegulation> cardList    = allRegulations.Where( isCard  ).ToList();

        // Aktualizovat přítomnost regulací
        curCanEditDaily = dailyList.Count <= 1;
        // A kind with two or more entries cannot be shown in one combo. Its flag turns false, the
        // combo is locked and left unset, and clearRegulationSettings will not touch those
        // entries. For example, two Working/Local entries set curCanEditDaily to false.
        curCanEditBreak = breakList.Count <= 1;
        curCanEditCard  = cardList.Count  <= 1;

        // The time zone is set after updateInterface has filled the combo items.
        edTimeZones.Value = getTimeZoneAssigned( drv, allRegulations );

        // With zero or one entry the combo shows that entry's name, or the wildcard when there is
        // none.
        if (curCanEditDaily) { smDailyLoc.CustomSetItem = dailyList.FirstOrDefault()?.RegulationName ?? kWildcard; }
        if (curCanEditBreak) { smBreakLoc.CustomSetItem = breakList.FirstOrDefault()?.RegulationName ?? kWildcard; }
        if (curCanEditCard ) { smCardLoc .CustomSetItem = cardList .FirstOrDefault()?.RegulationName ?? kWildcard; }

        smDailyLoc.SetEditable( curCanEditDaily );
        smBreakLoc.SetEditable( curCanEditBreak );
        smCardLoc .SetEditable( curCanEditCard  );

        // The note appears if any one kind is locked.
        noteMultipleRegulations.SetVisible( !curCanEditDaily || !curCanEditBreak || !curCanEditCard );

        Invalidate();
    }

    // Najde nejrelevantnější TimeZone. Nebo NoValue
    string getTimeZoneAssigned( Driver drv, List<DriverRegulation> regulations ) {
        // The driver's own zone wins. Otherwise the first regulation zone is shown only if it
        // differs from the company default. For example, a regulation zone equal to the default
        // gives the wildcard, so the default is not repeated as an own value.
        if (!string.IsNullOrEmpty( drv.TimeZoneID )) { return drv.TimeZoneID; }

        string? realRegTimeZone = regulations.FirstOrDefault( it => !string.IsNullOrEmpty( it.TimeZoneID ) )?.TimeZoneID;

        const string NoValue       = kWildcard;
        string          defaultTimeZone = getDefaultTimeZone();

        return (!string.IsNullOrEmpty( realRegTimeZone ) && realRegTimeZone != defaultTimeZone) ? realRegTimeZone : NoValue;
    }

    async void onSaveChanges( uiButton btn ) {
        // This is an async void handler; nothing can be saved before a driver has been loaded.
        if (curSelectedDriver is null || api() is null) { return; }

        // A missing employment start stops the save before any value is written into the driver.
        if (!edEmployStart.Value.HasValue) {
            uiDialog_Message.Show( this, locValidationDriver.GetText(), locHelpDataEntry.GetText() );
            return;
        }

        // The edits go straight into the loaded Driver object, so it already holds them when the
        // request is sent, whether or not the request succeeds.
        PersonalInformation       pInfo  = curSelectedDriver.PersonalInformation;
        pInfo.Email                = edEmail.Value;
        pInfo.Phone                = edPhone.Value;
        DriverCompanyInformation  dcInfo = curSelectedDriver.CompanyInformation;
        dcInfo.EmploymentStartDate = edEmployStart.Value;
        dcInfo.EmploymentEndDate   = edEmployEnd.Value;
        // Because of the check above, this flag is always true when this line runs.
        dcInfo.IsConfigured        = dcInfo.EmploymentStartDate.HasValue;

        DriverDocuments drvDocs = curSelectedDriver.PersonalDocuments;
        drvDocs.AdrNumber = edADRNumber.Value;
        drvDocs.AdrValidUntil = edADRValidUntil.Value;
        drvDocs.ProfessionalCardNumber = edProfessionalCardNumber.Value;
        drvDocs.ProfessionalCardValidUntil = edProfessionalCardValidUntil.Value;
        drvDocs.DrivingLicenseValidUntil = edDrivingLicenseValidUntil.Value;
        drvDocs.IdCardNumber = edIdCardNumber.Value;
        drvDocs.IdCardValidUntil = edIdCardValidUntil.Value;
        drvDocs.PassportNumber = edPassportNumber.Value;
        drvDocs.PassportValidUntil = edPassportValidUntil.Value;
        drvDocs.MedicalExamValidUntil = edMedicalExamValidUntil.Value;
        drvDocs.PsychoTestValidUntil = edPsychoTestValidUntil.Value;
        drvDocs.NightWorkExamValidUntil = edNightWorkExamValidUntil.Value;

        // Regulations and the time zone are rewritten on the same object before it is sent.
        clearRegulationSettings();

        try {
            // The button is disabled while the request is pending so a second click cannot send a
            // second save; on success it stays disabled.
            btn.IsEnabled = false;
            btn.Setup.Caption(locSaving.GetText());
            await api().DriverSave( new API_DriverSave_Request { Token = getToken(), Driver = curSelectedDriver } );
            // These follow-up page calls are inside the try, so a failure in them is reported like
            // a failed save.
            browsePage()!.reloadData( 10 );
            browsePage()!.removeSelectedItem();
            MWA.UpdateFilterForLoadCurrentData();
            browsePage()!.closeDetail();
        }
        catch (Exception exc) {
            // Restoring the caption and the enabled state lets the user retry.
            btn.Setup.Caption(locSaveChanges.GetText());
            btn.IsEnabled = true;
            uiDialog_Message.Show( this, locSaveError.GetText(), exc.Message );
        }
    }

    void clearRegulationSettings() {
        // Needs the loaded driver and the catalog, because removing entries relies on getRegGroup.
        if (curSelectedDriver is null || curInterfaceRegulations is null) { return; }

        // For each kind that is editable, all its entries are dropped and at most one is added
        // from the combo; a wildcard selection leaves that kind empty.
        if (curCanEditDaily) {
            curSelectedDriver.Regulations.RemoveAll( isDaily );
            addRegulation( smDailyLoc.CustomSetItem, RegulationScope.Local );
        }

        if (curCanEditBreak) {
            curSelectedDriver.Regulations.RemoveAll( isBreak );
            addRegulation( smBreakLoc.CustomSetItem, RegulationScope.Reference );
        }

        if (curCanEditCard) {
            curSelectedDriver.Regulations.RemoveAll( isCard  );
            addRegulation( smCardLoc.CustomSetItem , RegulationScope.Local );
        }

        // A null or wildcard selection clears the driver's own zone to an empty string, which
        // getTimeZoneAssigned reads back as "no own zone".
        string timeZoneID = edTimeZones.Value ?? kWildcard;
        curSelectedDriver.TimeZoneID = timeZoneID == kWildcard ? string.Empty : timeZoneID;
    }

    /// <summary>
    /// A fixed UTC timestamp given as Time to every regulation that addRegulation creates.
    /// </summary>
    static readonly DateTime tbd = new( 2020, 1, 1, 0, 0, 0, DateTimeKind.Utc );
    void addRegulation( string? newRegValue, RegulationScope scope ) {

        // An empty value or the wildcard adds nothing, which removes that regulation kind from the
        // driver.
        if (string.IsNullOrEmpty( newRegValue ) || newRegValue == kWildcard) { return; }

        // The added regulation carries the wildcard zone, because the driver's zone is stored
        // separately in TimeZoneID.
        curSelectedDriver!.Regulations.Add( new DriverRegulation { RegulationName = newRegValue, RegulationScope = scope,
                                                                        TimeZoneID = kWildcard,
                                                                        Time       = tbd } );
    }

    /// <summary>
    /// Daily means Working with Local scope, break means Working with Reference scope, and card
    /// means Contextual with any scope.
    /// </summary>
    bool isDaily( DriverRegulation item ) => getRegGroup( item.RegulationName ) == RegulationGroup.Working && item.RegulationScope == RegulationScope.Local;
    bool isBreak( DriverRegulation item ) => getRegGroup( item.RegulationName ) == RegulationGroup.Working && item.RegulationScope == RegulationScope.Reference;
    bool isCard ( DriverRegulation item ) => getRegGroup( item.RegulationName ) == RegulationGroup.Contextual;

    /// <summary>
    /// Closes the detail without saving; the edits exist only in the controls.
    /// </summary>
    void onClose( uiButton obj ) => browsePage()?.closeDetail();

    /// <summary>
    /// The control fields are assigned in init, which the constructor runs, so the null-forgiving
    /// initializers are never observed.
    /// </summary>
    uiControlDateTime
        edEmployEnd       ,
        edEmployStart     ,
        edBirthday        ,
        edDrivingLicenseValidUntil  ,
        edProfessionalCardValidUntil,
        edADRValidUntil             ,
        edIdCardValidUntil      ,
        edPassportValidUntil    ,
        edMedicalExamValidUntil ,
        edPsychoTestValidUntil  ,
        edNightWorkExamValidUntil = null!;

    RegulationComboLogic
        smDailyLoc,
        smBreakLoc,
        smCardLoc = null!;
    uiControlText
        edEmail      ,
        edPhone      ,
        edFirstName  ,
        edADRNumber,
        edProfessionalCardNumber,
        edDrivingLicenseNumber,
        edIdCardNumber,
        edPassportNumber,
        edSurname = null!;

    uiControlCombo      edTimeZones = null!;
    NoteLabel           noteMultipleRegulations = null!;
    /// <summary>
    /// Stays null until init finishes and serves as the "controls ready" signal in
    /// OnLocalizationChanged.
    /// </summary>
    uiButton?           btnSaveChanges;
    UIEditHelper        editor = null!;
    string?             curDriverIdentity;
    /// <summary>
    /// The object shown, edited and sent on save; edits are written into it in place.
    /// </summary>
    Driver?             curSelectedDriver;
    /// <summary>
    /// The regulation catalog used to map names to groups; it is null until loadData succeeds.
    /// </summary>
    RegulationInfo[]?   curInterfaceRegulations;
    /// <summary>
    /// The company defaults, or the country defaults when the company has none; these supply the
    /// wildcard labels and the default time zone.
    /// </summary>
    List<DriverRegulation> curDefaultRegulations = [];
    string              actCountryCode      = string.Empty;

    /// <summary>
    /// The flags start true and are recalculated in fillItem for each loaded driver.
    /// </summary>
    bool                curCanEditDaily = true, curCanEditBreak = true, curCanEditCard = true;

    /// <summary>
    /// The localization entries for captions, hints and messages; their texts are read through
    /// GetText or LocBind when used.
    /// </summary>
    static readonly bbLoc locPage_MasterData          = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locGroup_Personal           = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locFirstName                = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locSurname                  = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locBirthday                 = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locEmail                    = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locPhone                    = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locGroup_Company            = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locEmployStart              = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locEmployStart_Calendar     = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locEmployEnd                = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locEmployEnd_Hint           = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locEmployEnd_Calendar       = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locGroupRegLoc              = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locRegulation_Info          = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locTimeZoneAssigned         = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locSmDailyLoc               = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locSmDailyLoc_Hint          = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locSmBreakLoc               = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locLabel_NoLimitation       = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locSmCardLoc                = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locRegulation_RegOption     = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locMultipleRegulations      = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locGroup_PersonDoc          = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locGroup_PersonDoc_Hint     = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locADR                      = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locProfessionalCard         = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locDrivingLicense           = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locIdCard                   = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locPassport                 = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locMedicalExamValidUntil    = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locPsychoTestValidUntil     = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locNightWorkExamValidUntil  = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locDocNumber_Hint           = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locDocNumberReadOnly_Hint   = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locValidUntil_Hint          = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locValidUntil_Calendar      = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locDate_Hint                = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locDate_Calendar            = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locClose                    = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locSaveChanges              = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locSaving                   = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locValidationDriver         = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locHelpDataEntry            = new( "", "", bbLocalizationPriority.Normal, "" );
    static readonly bbLoc locSaveError                = new( "", "", bbLocalizationPriority.Normal, "" );
}
