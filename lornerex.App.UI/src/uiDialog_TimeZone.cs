/*
 * Lets the user pick a time zone Id in a modal combo box. The constructor builds the items either
 * from all system zones, sorted by base offset and then display name, or from
 * bbTimeZones.EuropeIds. It then makes sure the starting zone is present, optionally puts an
 * empty-key "follow app" item first, and selects the start. Only the OK handler stores the combo
 * value in Result, and Show returns Result after the dialog closes, so any close other than OK
 * gives null.
 */
namespace lornerex.App.UI
{
  using System.Linq;
  using System.Threading.Tasks;
  using TimeZoneInfo = System.TimeZoneInfo;
  using lornerex.App.Localization;

  /* dialog výběru časového pásma - modal, po potvrzení vrací Id pásma (null = zrušeno) */
  public class uiDialog_TimeZone: uiDialog_Window
  {
    static readonly bbLoc LOC_Caption= new bbLoc("f7d5f249-8273-46ee-ab9d-da8bb62f2220", "Časové pásmo", bbLocalizationPriority.Override, "dialog výběru časového pásma - titulek");
    static readonly bbLoc LOC_Label= new bbLoc("c9cca3af-f07a-4450-a58d-9b7eb95c8b15", "Pásmo", bbLocalizationPriority.Override, "dialog výběru časového pásma - popisek rozbalovacího seznamu");
    static readonly bbLoc LOC_OK= new bbLoc("f11d72fa-561c-4b2d-9a9e-f30e6bb953a3", "OK", bbLocalizationPriority.Override, "dialog výběru časového pásma - potvrzovací tlačítko");
    static readonly bbLoc LOC_Cancel= new bbLoc("64d4aeb8-3dd7-4301-ad4e-785f7269e594", "Zrušit", bbLocalizationPriority.Override, "dialog výběru časového pásma - tlačítko zrušení");
    static readonly bbLoc LOC_FollowApp= new bbLoc("lornerex.App.UI.uiDialog_TimeZone.followapp", "(podle aplikace)", bbLocalizationPriority.Override, "dialog výběru časového pásma - položka: nepoužívat vlastní pásmo, sledovat zobrazovací pásmo aplikace");

    //  Proměnné
    uiControlCombo combo;
    public string? Result { get; private set; }
    private uiDialog_TimeZone(string? timeZoneId, uiTimeZoneScope scope, bool allowFollowApp= false, string? classes= null, uiStyle? style= null): base(classes, style)
    {
      Setup.Caption(LOC_Caption);
      HeaderControl.Setup.ColorBackground(Theme.Color_DialogCaptionSelect);
      //  seznam pásem podle rozsahu
      var items= scope == uiTimeZoneScope.All
        ? TimeZoneInfo.GetSystemTimeZones().OrderBy(z => z.BaseUtcOffset).ThenBy(z => z.DisplayName).Select(z => new uiComboItem(z.Id, z.DisplayName)).ToList()
        : bbTimeZones.EuropeIds.Select(id => new uiComboItem(id, bbTimeZones.GetDisplayName(id))).ToList();
      // A null Id falls back to the local system zone, which is added to the list if the scope
      // lacks it.
      string current= timeZoneId ?? TimeZoneInfo.Local.Id;
      //  aktuální pásmo nemusí být v seznamu - přidáme ho
      if (!items.Any(i => i.Key == current)) items.Add(new uiComboItem(current, bbTimeZones.GetDisplayName(current)));
      //  volba "podle aplikace" = nepoužívat vlastní pásmo (null), sledovat bbApp časové pásmo
      if (allowFollowApp)
      {
        // The follow-app item has the key "", so choosing it returns "". uiDialog_System treats
        // that the same as a cancel, through IsNullOrEmpty.
        items.Insert(0, new uiComboItem("", LOC_FollowApp.GetText()));
        // With no Id given (null or empty), the follow-app item is preselected instead of the
        // local zone.
        if (string.IsNullOrEmpty(timeZoneId)) current= "";
      }
      combo= Content.Add<uiControlCombo>(c =>
      {
        c.Setup.Layout_Dock_Top(uiAlign.Stretch).Width("64x").Height_Content().Caption(LOC_Label).CaptionPosition(uiControlCaptionPosition.Top).Items(items);
      });
      // Set after the combo is built, so current must match one item's key, which the steps above
      // ensure.
      combo.Value= current;
      Setup.Button(LOC_Cancel, onClick: b => { Result= null; DialogResult.Cancel(); })
           .Button(LOC_OK, onClick: b => { Result= combo.Value; DialogResult.Accept(); });
      Style.Apply<uiDialog_TimeZone>(this, classes);
    }

    /* zobrazí dialog výběru pásma a vrátí Id; null = zrušeno */
    /// <summary>Zobrazí dialog výběru pásma. Vrací Id pásma; null = zrušeno.</summary>
    public static async Task<string?> Show(string? timeZoneId= null, uiTimeZoneScope scope= uiTimeZoneScope.Europe, bool allowFollowApp= false)
    {
      uiDialog_TimeZone dlg= new uiDialog_TimeZone(timeZoneId, scope, allowFollowApp);
      await uiEngine.Root.ShowDialog(dlg);
      return dlg.Result;
    }
  }
}
