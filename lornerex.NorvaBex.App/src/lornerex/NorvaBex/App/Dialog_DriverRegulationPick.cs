/*
 * Presents a dialog where the user picks a since date, optionally an until date, a driver or
 * company scope, and a regulation name plus time zone for each regulation group. The constructor
 * builds the controls through Setup_Create, then seeds the dates and scope. It then calls
 * Setup_OnValueChanged, which prefills every row from the existing records in effect at the since
 * date. Changes to the since date or the scope rerun that prefill. Accept validates the dates
 * before closing, and Show returns the dialog so callers can read Since, Until, Scope and
 * SelectedRegulations from it, or null when it was not accepted.
 */
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.App;

internal class Dialog_DriverRegulationPick : global::쯒.쯼
{
  private static readonly bbLoc _loc1 = new(a.nj.쯣쯉(), a.nj.쯣쮃(), bbLocalizationPriority.Fallback, a.nj.쯣쮘());

  private static readonly bbLoc _loc2 = new(a.nj.쯣쮼(), a.nj.쯣쯯(), bbLocalizationPriority.Fallback, a.nj.쯣쮚());

  private static readonly bbLoc _loc3 = new(a.nj.쯣쮎(), a.nj.쮢쮎(), bbLocalizationPriority.Fallback, a.nj.쯣쯿());

  private static readonly bbLoc _loc4 = new(a.nj.쯣쯧(), a.nj.쮢쮖(), bbLocalizationPriority.Fallback, a.nj.쯣쮖());

  private static readonly bbLoc _loc5 = new(a.nj.쯣쮪(), a.nj.쯣쮆(), bbLocalizationPriority.Fallback, a.nj.쯣쮏());

  private static readonly bbLoc _loc6 = new(a.nj.쯣쯖(), a.nj.쯣쯈(), bbLocalizationPriority.Fallback, a.nj.쯣쮠());

  private static readonly bbLoc _loc7 = new(a.nj.쯣쯲(), a.nj.쮢쯦(), bbLocalizationPriority.Fallback, a.nj.쯣쯹());

  private static readonly bbLoc _loc8 = new(a.nj.쯣쮧(), a.nj.쯣쮋(), bbLocalizationPriority.Fallback, a.nj.쯣쯩());

  private static readonly bbLoc _loc9 = new(a.nj.쯣쮐(), a.nj.쯣쯗(), bbLocalizationPriority.Fallback, a.nj.쯣쯋());

  private static readonly bbLoc _loc10 = new(a.nj.쯣쮭(), a.nj.쯣쮱(), bbLocalizationPriority.Fallback, a.nj.쯣쮕());

  private static readonly bbLoc _loc11 = new(a.nj.쯣쯭(), a.nj.쯣쯃(), bbLocalizationPriority.Fallback, a.nj.쯣쯝());

  private static readonly bbLoc _loc12 = new(a.nj.쯣쮟(), a.nj.쯣쯡(), bbLocalizationPriority.Fallback, a.nj.쯣쯴());

  private static readonly bbLoc _loc13 = new(a.nj.쯣쮞(), a.nj.쯣쮴(), bbLocalizationPriority.Fallback, a.nj.쯣쯁());

  private static readonly bbLoc _loc14 = new(a.nj.쯣쯷(), a.nj.쯣쯜(), bbLocalizationPriority.Fallback, a.nj.쯣쯂());

  private static readonly bbLoc _loc15 = new(a.nj.쯣쯺(), a.nj.쯣쮵(), bbLocalizationPriority.Fallback, a.nj.쯣쮸());

  private const string c_WorkingTime = "~Pracovní doba      ";
  private readonly RegulationInfo[] _api_Regulations;

  private readonly string? companyCountry;

  /// <summary>
  /// Catalog passed to RegulationInEffect.Find together with the old records when the rows are
  /// prefilled.
  /// </summary>
  private readonly global::ShellCore.SessionRegulationCatalog _api_Locale;

  private readonly List<DriverRegulation>? _driverRegulation_OldRecords;

  /// <summary>
  /// True when an until date was passed; it decides whether the until control and the note text
  /// exist and whether Accept checks the range.
  /// </summary>
  private readonly bool _isTwoGroups;

  private uiControlDateTime _dt_1;

  private uiControlDateTime _dt_2;

  private uiControlCombo _combo_Scope;

  /// <summary>
  /// An empty since control yields RegulationInEffect.DefaultTime rather than null.
  /// </summary>
  public DateTime DriverRegulation_Since
  {
    get
    {
      DateTime? dateTime = _dt_1.Value;
      if (!dateTime.HasValue)
      {
        return global::ShellCore.RegulationInEffect.DefaultTime;
      }

      return dateTime.GetValueOrDefault();
    }
  }

  /// <summary>
  /// Falls back to the since date when no until date is set, so callers always get a range. In
  /// single-group mode the until control does not exist and this yields Since.
  /// </summary>
  public DateTime DriverRegulation_Until
  {
    get
    {
      DateTime? dateTime = _dt_2?.Value;
      if (!dateTime.HasValue)
      {
        return DriverRegulation_Since;
      }

      return dateTime.GetValueOrDefault();
    }
  }

  /// <summary>
  /// Company only when the combo holds the key of the company item; any other value, including
  /// none, counts as Driver.
  /// </summary>
  public RegulationScope Scope
  {
    get
    {
      if (!(_combo_Scope.Value == a.nj.쯣쯍()))
      {
        return RegulationScope.Driver;
      }

      return RegulationScope.Company;
    }
  }

  /// <summary>
  /// One row model per regulation group, in the order Setup_AddRegulation added them: Since first,
  /// then Until.
  /// </summary>
  private readonly List<DriverRegulationComboModel> _combo_1 = new();

  /// <summary>
  /// Projects each row to its group, selected regulation text and time zone; a row whose combo has
  /// no value reports the local time zone id.
  /// </summary>
  public List<(RegulationGroup Group, string DisplayText, string TimeZoneID)> SelectedRegulations => _combo_1.Select((DriverRegulationComboModel rg) => (rg.Group, rg.Text.Selected, rg.Combo.Value ?? TimeZoneInfo.Local.Id)).ToList();

  /// <summary>
  /// The title text depends on whether an until date was given.
  /// </summary>
  public Dialog_DriverRegulationPick(RegulationInfo[] api_Regulations, global::ShellCore.SessionRegulationCatalog api_Locale, List<DriverRegulation> oldRecords, DateTime since, DateTime? until, RegulationScope scope = RegulationScope.Driver, string? companyCountry = null)
    : base(until.HasValue ? _loc1.GetText() : _loc2.GetText(), null, null)
  {
    _api_Regulations = api_Regulations;
    this.companyCountry = companyCountry;
    _api_Locale = api_Locale;
    _driverRegulation_OldRecords = oldRecords;
    // Must be set before Setup_Create, which reads it to decide whether to build the until
    // control.
    _isTwoGroups = until.HasValue;

    // The controls exist only after this call, so the values below are assigned afterwards.
    Setup_Create();
    _combo_Scope.Value = ((scope == RegulationScope.Company) ? a.nj.쯣쯍() : a.nj.쯣쮊());
    _dt_1.Value = since;
    if (_isTwoGroups)
    {
      _dt_2.Value = until;
    }

    // Prefills the regulation rows from the final since date and scope.
    Setup_OnValueChanged();
  }

  private void Setup_Create()
  {
    uiObject uiObject = base.Content.Add(delegate (uiObject x)
    {
      ((uiObjectSetupBase<uiObjectSetup>)((uiObjectSetupBase<uiObjectSetup>)((uiObjectSetupBase<uiObjectSetup>)((uiObjectSetupBase<uiObjectSetup>)x.Setup).Layout_Dock_Top()).Width_ContentOrFit(a.nj.쯞쯁(), a.nj.쯞쯷())).Height_Content()).Spacing(a.nj.쯚쮌());
    });
    Setup_AddLabel(uiObject, (string)_loc3);
    // Only the since date and the scope combo rerun the prefill on change; the until date does
    // not.
    _dt_1 = uiObject.Add(delegate (uiControlDateTime d)
    {
      ((uiObjectSetupBase<uiControlDateTimeSetup>)((uiObjectSetupBase<uiControlDateTimeSetup>)d.Setup).Layout_Flow()).Width_Content().WithTime().IsUtcValue()
        .OnChanged(delegate (uiControlDateTime _) { Setup_OnValueChanged(); });
    });
    if (_isTwoGroups)
    {
      Setup_AddLabel(uiObject, (string)_loc4);
      _dt_2 = uiObject.Add(delegate (uiControlDateTime d)
      {
        ((uiObjectSetupBase<uiControlDateTimeSetup>)((uiObjectSetupBase<uiControlDateTimeSetup>)d.Setup).Layout_Flow()).Width_Content().WithTime().IsUtcValue();
      });
    }

    Setup_AddLabel(uiObject, (string)_loc5);
    _combo_Scope = uiObject.Add<uiControlCombo>(Setup_Combo_Scope);
    // Both regulation rows are built in either mode.
    Setup_AddRegulation(uiObject, RegulationGroup.Since, (string)_loc8);
    Setup_AddRegulation(uiObject, RegulationGroup.Until, (string)_loc9);
    if (_isTwoGroups)
    {
      uiObject.Add(delegate (uiText t)
      {
        ((uiObjectSetupBase<uiTextSetup>)t.Setup).Layout_Flow().Text((string)_loc12).ColorForeground(global::쯒.쯨.쯣);
      });
    }
  }

  private void Setup_Combo_Scope(uiControlCombo c)
  {
    ((uiObjectSetupBase<uiControlComboSetup>)((uiObjectSetupBase<uiControlComboSetup>)c.Setup).Layout_Flow()).Width_Content();
    c.Items.Add(new uiComboItem(a.nj.쯣쮊(), (string)_loc6));
    c.Items.Add(new uiComboItem(a.nj.쯣쯍(), (string)_loc7));
    // The driver item is the default selection; the change handler is registered only after this
    // assignment.
    c.Value = a.nj.쯣쮊();
    c.Setup.OnChanged(delegate (uiControlCombo _) { Setup_OnValueChanged(); });
  }

  private void Setup_AddLabel(uiObject parent, string text)
  {
    parent.Add(delegate (uiText t)
    {
      ((uiObjectSetupBase<uiTextSetup>)t.Setup).Layout_Flow(null, uiAlign.Center, false, false).Width(a.nj.쯞쮔()).Text(text)
        .SingleLine(false);
    });
  }

  private void Setup_AddRegulation(uiObject parent, RegulationGroup group, string question)
  {
    DriverRegulationComboModel model = new() { Group = group };
    Setup_AddLabel(parent, question);
    // The selector wraps the text control and is tied to its group; it receives the regulation
    // list, the company country as title and one extra option keyed a.nj.쮲() before Refresh.
    model.Text = new global::ShellCore.RegulationSelector(parent.Add(delegate (uiControlText t)
    {
      ((uiObjectSetupBase<uiControlTextSetup>)t.Setup).Layout_Flow().Width_Content();
    }), group);

    model.Text.Regulations = _api_Regulations;

    model.Text.Title = companyCountry;

    model.Text.Options.Add((a.nj.쮲(), _loc10.GetText()));

    model.Text.Refresh();
    Setup_AddLabel(parent, a.nj.쮲());
    model.Combo = parent.Add(delegate (uiControlCombo c)
    {
      ((uiObjectSetupBase<uiControlComboSetup>)c.Setup).Layout_Flow().Width_Content().Hint((string)_loc11);
      // Only European zone ids are listed here; Add_TimeZoneToCombo appends others when a record
      // needs them.
      foreach (string timeZoneId in bbTimeZones.EuropeIds)
      {
        c.Items.Add(new uiComboItem(timeZoneId, bbTimeZones.GetDisplayName(timeZoneId, null)));
      }
    });

    _combo_1.Add(model);
  }

  private void Setup_OnValueChanged()
  {
    DateTime? dateTime = _dt_1?.Value;
    // Returns early for calls made before the since control or any regulation row exists.
    if (!dateTime.HasValue || _combo_1.Count == 0)
    {
      return;
    }

    foreach (DriverRegulationComboModel item in _combo_1)
    {
      // Every group, Until included, is looked up at the since date using the current scope.
      DriverRegulation? actualRegulation = global::ShellCore.RegulationInEffect.Find(_driverRegulation_OldRecords, dateTime.Value, Scope, item.Group, _api_Locale);
      if (actualRegulation != null)
      {
        item.Text.Selected = actualRegulation.RegulationName;

        item.Combo.Value = Add_TimeZoneToCombo(item.Combo, actualRegulation.TimeZoneID);
      }
      else
      {
        // With no record, driver scope falls back to the group's default name, while company scope
        // selects the extra option key added in Setup_AddRegulation.
        item.Text.Selected = ((Scope == RegulationScope.Driver) ? global::ShellCore.RegulationInEffect.DefaultName(item.Group) : a.nj.쮲());

        item.Combo.Value = Add_TimeZoneToCombo(item.Combo, TimeZoneInfo.Local.Id);
      }
    }
  }

  /// <summary>
  /// Returns the id to select, treating null or empty as the local zone, and appends a matching
  /// item when the combo lacks that key; for example, a record stored with a zone outside the
  /// European list gets one item added, and a second call with the same id adds nothing.
  /// </summary>
  private static string Add_TimeZoneToCombo(uiControlCombo combo, string? timeZoneID)
  {
    if (string.IsNullOrEmpty(timeZoneID))
    {
      timeZoneID = TimeZoneInfo.Local.Id;
    }

    if (!combo.Items.Any((uiComboItem i) => i.Key == timeZoneID))
    {
      combo.Items.Add(new uiComboItem(timeZoneID, bbTimeZones.GetDisplayName(timeZoneID, null)));
    }

    return timeZoneID;
  }

  protected override async void Accept()
  {
    // Checks run in order: since missing, until missing, then range; the first failure shows its
    // message and keeps the dialog open.
    if (!_dt_1.Value.HasValue)
    {
      await uiDialog_Message.Show(this, _loc13.GetText(), null);
      return;
    }

    if (_isTwoGroups)
    {
      if (!_dt_2.Value.HasValue)
      {
        await uiDialog_Message.Show(this, _loc14.GetText(), null);
        return;
      }

      // Equal dates are rejected too, so the range must have positive length.
      if (_dt_2.Value <= _dt_1.Value)
      {
        await uiDialog_Message.Show(this, _loc15.GetText(), null);
        return;
      }
    }

    base.DialogResult.Accept();
  }

  /// <summary>
  /// Returns the dialog itself when the awaited call yields true, so results are read from its
  /// properties; otherwise returns null.
  /// </summary>
  public static async Task<Dialog_DriverRegulationPick?> Show(RegulationInfo[] api_Regulations, global::ShellCore.SessionRegulationCatalog api_Locale, List<DriverRegulation> oldReoords, DateTime since, DateTime? until, RegulationScope scope = RegulationScope.Driver, string? companyCountry = null)
  {
    Dialog_DriverRegulationPick dialog_DriverRegulationPick = new(api_Regulations, api_Locale, oldReoords, since, until, scope, companyCountry);
    if (await global::쯒.쯼.쯒(dialog_DriverRegulationPick))
    {
      return dialog_DriverRegulationPick;
    }

    return null;
  }

  /// <summary>
  /// Pairs a group with its regulation selector and its time zone combo.
  /// </summary>
  private class DriverRegulationComboModel
  {
    public RegulationGroup Group;

    public global::ShellCore.RegulationSelector Text;

    public uiControlCombo Combo;
  }
}
