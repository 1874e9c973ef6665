/*
 * Maps each driver-evaluation violation class to a fixed localized label. Get chooses the static
 * bbLoc for a MessageClass and never returns null, because any value without its own case falls to
 * Other. GetText can therefore call the entry directly and return whatever text it gives for the
 * language. Recommendation texts and regulation citations for the same classes are built
 * separately in locMessageHelp.
 */
using lornerex.App;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Interface;
namespace lornerex.NorvaBex.API.Localization {
  /// <summary>
  /// Texty třídy porušení (vyhodnocení řidiče).
  /// </summary>
  public static class locMessageClasses {

    /// <summary>
    /// All sixteen fields follow one pattern: identifier, default Czech text, Normal priority and a
    /// note telling translators what the label covers.
    /// </summary>
    public static readonly bbLoc DailyDrivingTime = new bbLoc("90346d2e-fd9f-402d-b4c4-c191eb8fdf96", "Denní řízení", bbLocalizationPriority.Normal, "vyhodnocení řidiče - typ porušení: denní doba řízení");
    public static readonly bbLoc WeeklyDrivingTime = new bbLoc("31155c20-7005-49ce-bc08-1f36fdb6500f", "Týdenní řízení", bbLocalizationPriority.Normal, "vyhodnocení řidiče - typ porušení: týdenní doba řízení");
    public static readonly bbLoc BiWeeklyDrivingTime = new bbLoc("765b9b4c-a16b-43a3-9709-59fa0692a7ff", "Dvoutýdenní řízení", bbLocalizationPriority.Normal, "vyhodnocení řidiče - typ porušení: doba řízení za dva týdny");
    /// <summary>
    /// The note marks this label as reused as a caption in summaries, so its wording has to fit
    /// there as well as in the violation list; the same holds for WeeklyRest.
    /// </summary>
    public static readonly bbLoc SafetyBreaks = new bbLoc("6ed98f6f-130d-49b4-b707-a806cc5d3636", "Bezpečnostní přestávky", bbLocalizationPriority.Normal, "vyhodnocení řidiče - typ porušení: bezpečnostní přestávky; používá se i jako popisek v sumacích");
    public static readonly bbLoc WorkBreaks = new bbLoc("8098b9d5-e8cd-4b8b-80ef-4af9e769b9b2", "Přestávky v práci", bbLocalizationPriority.Normal, "vyhodnocení řidiče - typ porušení: přestávky v práci");
    public static readonly bbLoc DailyRest = new bbLoc("02dce13f-21a1-4657-8f48-05b861903a5c", "Denní odpočinek", bbLocalizationPriority.Normal, "vyhodnocení řidiče - typ porušení: denní odpočinek");
    public static readonly bbLoc WeeklyRest = new bbLoc("55c250e4-3baa-4a4e-bf4f-30a2b990478c", "Týdenní odpočinek", bbLocalizationPriority.Normal, "vyhodnocení řidiče - typ porušení: týdenní odpočinek; používá se i jako popisek v sumacích");
    public static readonly bbLoc BiWeeklyRest = new bbLoc("7f81d31b-883f-4c84-b427-f7c0c04429ac", "Dvoutýdenní odpočinek", bbLocalizationPriority.Normal, "vyhodnocení řidiče - typ porušení: odpočinek za dva týdny");
    public static readonly bbLoc ShiftLength = new bbLoc("e55bdeb4-63e5-4e16-abd6-7ec53d39c370", "Délka směny", bbLocalizationPriority.Normal, "vyhodnocení řidiče - typ porušení: délka směny");
    public static readonly bbLoc NightShiftLength = new bbLoc("8fdc4900-0889-4c8e-a5fb-f908d2fc5de0", "Délka noční směny", bbLocalizationPriority.Normal, "vyhodnocení řidiče - typ porušení: délka směny s noční prací");
    public static readonly bbLoc WeeklyWorkTime = new bbLoc("485f85a9-3453-4541-89db-1c75da4eff74", "Týdenní pracovní doba", bbLocalizationPriority.Normal, "vyhodnocení řidiče - typ porušení: týdenní pracovní doba");
    public static readonly bbLoc WeeklyNightWorkTime = new bbLoc("0b888d9e-fdd9-48be-b7a8-31dc22d2a037", "Týdenní noční práce", bbLocalizationPriority.Normal, "vyhodnocení řidiče - typ porušení: týdenní noční práce");
    public static readonly bbLoc ThreeWeekRest = new bbLoc("8453be5a-d823-4696-9b09-e98f61dc22dc", "Třítýdenní odpočinek", bbLocalizationPriority.Normal, "vyhodnocení řidiče - typ porušení: třítýdenní odpočinek");
    /// <summary>
    /// The field order here does not affect the mapping; only the switch in Get decides which field
    /// a class receives.
    /// </summary>
    public static readonly bbLoc TachographRecords = new bbLoc("471acb36-7a8f-4357-b4d3-0df8be65c1fe", "Záznamy tachografu", bbLocalizationPriority.Normal, "vyhodnocení řidiče - typ porušení: povinnosti záznamu na tachografu (symboly zemí začátku a konce směny, ruční záznamy)");
    public static readonly bbLoc Other = new bbLoc("43de2420-e596-43a0-9039-52bca00c43b1", "Ostatní", bbLocalizationPriority.Normal, "vyhodnocení řidiče - typ porušení: ostatní, nezařazená porušení");
    public static readonly bbLoc ActivityDocumentation = new bbLoc("083f11ec-3b33-406e-ae53-c62699b4c033", "Doložení činnosti", bbLocalizationPriority.Normal, "vyhodnocení řidiče - typ porušení: nedoložená činnost řidiče");

    /// <summary>
    /// Localization of <see cref="MessageClass"/>.
    /// </summary>
    public static bbLoc Get(MessageClass msgClass) {
      // Each listed case returns its own field. The default branch covers every value not listed,
      // such as an integer cast to MessageClass, so no input yields null.
      switch (msgClass) {
        case MessageClass.DailyDrivingTime:
          return DailyDrivingTime;
        case MessageClass.WeeklyDrivingTime:
          return WeeklyDrivingTime;
        case MessageClass.BiWeeklyDrivingTime:
          return BiWeeklyDrivingTime;
        case MessageClass.SafetyBreaks:
          return SafetyBreaks;
        case MessageClass.WorkBreaks:
          return WorkBreaks;
        case MessageClass.DailyRest:
          return DailyRest;
        case MessageClass.WeeklyRest:
          return WeeklyRest;
        case MessageClass.BiWeeklyRest:
          return BiWeeklyRest;
        case MessageClass.ShiftLength:
          return ShiftLength;
        case MessageClass.NightShiftLength:
          return NightShiftLength;
        case MessageClass.WeeklyWorkTime:
          return WeeklyWorkTime;
        case MessageClass.WeeklyNightWorkTime:
          return WeeklyNightWorkTime;
        case MessageClass.ThreeWeekRest:
          return ThreeWeekRest;
        case MessageClass.ActivityDocumentation:
          return ActivityDocumentation;
        case MessageClass.TachographRecords:
          return TachographRecords;
        // Example: an undefined MessageClass value returns Other, so its text is the Czech default
        // Ostatní or its translation.
        default:
          return Other;
      }
    }

    /// <summary>
    /// Localized text for <see cref="MessageClass"/>.
    /// </summary>
    public static string GetText(MessageClass msgClass, string language = null) {
      // No null check is needed because Get always returns one of the static fields. Unlike
      // locDocuments.GetText there is no fallback to the enum name, and a null language is passed
      // straight to bbLoc.GetText.
      return Get(msgClass).GetText(language);
    }
  }
}
