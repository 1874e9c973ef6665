/*
 * Maps each driver document type to a fixed localized label and turns it into display text. Get
 * picks the static bbLoc for a DriverDocumentType, and GetText asks that entry for the text in the
 * requested language, falling back to the enum's own name when no label is mapped.
 */
using lornerex.App;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Interface;
namespace lornerex.NorvaBex.API.Localization {
  /// <summary>
  /// Texty potvrzení cinností a důvodů odchylek řidiče (dokladů).
  /// </summary>
  public static class locDocuments {

    /// <summary>
    /// Each bbLoc takes an identifier, the default Czech text, a priority and a note describing the
    /// entry; all seven entries here use Normal priority.
    /// </summary>
    public static readonly bbLoc SickLeave = new bbLoc("08e4c3f2-660f-4f03-802c-264ab144be1f", "Nemoc", bbLocalizationPriority.Normal, "typ potvrzení činností řidiče (doklad): nemoc");
    public static readonly bbLoc ProperVacation = new bbLoc("9c417804-d0f6-4bdd-adc4-ad4012d545c9", "Dovolená", bbLocalizationPriority.Normal, "typ potvrzení činností řidiče (doklad): řádná dovolená");
    public static readonly bbLoc TimeOfOrTakingRest = new bbLoc("3a931ecc-d8ff-4661-992f-5120863492db", "Volno / odpočinek", bbLocalizationPriority.Normal, "typ potvrzení činností řidiče (doklad): volno nebo čerpání odpočinku");
    public static readonly bbLoc OutOfRegulation561AETR = new bbLoc("7e04be06-fc59-4687-bc22-29f74a0c3300", "Mimo NR 561/AETR", bbLocalizationPriority.Normal, "typ potvrzení činností řidiče (doklad): činnost mimo působnost nařízení 561/2006 a AETR (zkratky nepřekládat)");
    public static readonly bbLoc OtherWorkThanDriving = new bbLoc("0c253673-8732-4ce1-b57c-7db6e0a14e53", "Jiná práce", bbLocalizationPriority.Normal, "typ potvrzení činností řidiče (doklad): jiná práce než řízení");
    public static readonly bbLoc OnCallForWork = new bbLoc("9e8eda76-867c-40ba-acbf-564d5678e63a", "Pracovní pohotovost", bbLocalizationPriority.Normal, "typ potvrzení činností řidiče (doklad): pracovní pohotovost");
    public static readonly bbLoc NotEmployed = new bbLoc("2181bb47-9d41-4863-a1bb-b93f813a4f01", "Nebyl zaměstnán", bbLocalizationPriority.Normal, "typ potvrzení činností řidiče (doklad): řidič nebyl zaměstnán");

    /// <summary>
    /// Localization of <see cref="DriverDocumentType"/>.
    /// </summary>
    public static bbLoc Get(DriverDocumentType type) {
      // Every member handled here has its own case returning the matching field; a
      // DriverDocumentType value without a case goes to the null branch.
      switch (type) {
        case DriverDocumentType.SickLeave:
          return SickLeave;
        case DriverDocumentType.ProperVacation:
          return ProperVacation;
        case DriverDocumentType.TimeOfOrTakingRest:
          return TimeOfOrTakingRest;
        case DriverDocumentType.OutOfRegulation561AETR:
          return OutOfRegulation561AETR;
        case DriverDocumentType.OtherWorkThanDriving:
          return OtherWorkThanDriving;
        case DriverDocumentType.OnCallForWork:
          return OnCallForWork;
        case DriverDocumentType.NotEmployed:
          return NotEmployed;
        // Get returns null rather than a default entry, so its callers must check for null;
        // GetText does this with the null-conditional call.
        default:
          return null;
      }
    }

    /// <summary>
    /// Localized text for <see cref="DriverDocumentType"/>.
    /// </summary>
    public static string GetText(DriverDocumentType type, string language = null) {
      // Example: an undefined value, such as an integer cast to DriverDocumentType, makes Get
      // return null, so the result is type.ToString(), its name or number. A null text from a
      // mapped entry falls back to the enum name in the same way.
      return Get(type)?.GetText(language) ?? type.ToString();
    }
  }
}
