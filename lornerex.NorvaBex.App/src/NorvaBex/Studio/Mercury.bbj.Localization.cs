/*
 * Builds a fixed table of localized text entries as public static bbLoc fields on LocalizedText,
 * from Text01 to Text79. Each entry gets its arguments from calls on nj made while the type is
 * initialized, so every entry is created once and shared by all readers. Thirty-nine entries use
 * the two-argument bbLoc constructor; the other forty pass bbLocalizationPriority.Low and a fourth
 * argument. No initializer refers to another field, so no entry depends on another being built
 * first.
 */
using lornerex.App.Localization;
using nj = a.nj;

namespace NorvaBex.Studio;

/// <summary>
/// With no static constructor, the runtime may run these field initializers at any point before the
/// first field is read, not exactly at first access. If any nj call or bbLoc constructor throws,
/// every later use of LocalizedText fails with a TypeInitializationException.
/// </summary>
internal static class LocalizedText
{
    /// <summary>
    /// Two-argument form: only two nj results are passed, and no priority is given. Text01 through
    /// Text14, Text18 through Text35 and Text73 through Text79 all use this shape.
    /// </summary>
    public static bbLoc Text01 = new bbLoc(nj.쮹쯴(), nj.쮉쯧());

    public static bbLoc Text02 = new bbLoc(nj.쮹쮞(), nj.쮹쮴());

    public static bbLoc Text03 = new bbLoc(nj.쮹쯁(), nj.쮹쯷());

    public static bbLoc Text04 = new bbLoc(nj.쮹쯜(), nj.쮹쯂());

    public static bbLoc Text05 = new bbLoc(nj.쮹쯺(), nj.쮹쮵());

    public static bbLoc Text06 = new bbLoc(nj.쮹쮸(), nj.쮹쮾());

    public static bbLoc Text07 = new bbLoc(nj.쮹쮔(), nj.쮹쯆());

    public static bbLoc Text08 = new bbLoc(nj.쮹쯇(), nj.쮹쯢());

    public static bbLoc Text09 = new bbLoc(nj.쮹쯐(), nj.쮉쯝());

    public static bbLoc Text10 = new bbLoc(nj.쮹쮂(), nj.쮹쮙());

    public static bbLoc Text11 = new bbLoc(nj.쮹쯱(), nj.쮹쮛());

    public static bbLoc Text12 = new bbLoc(nj.쮹쮬(), nj.쮹쯊());

    public static bbLoc Text13 = new bbLoc(nj.쮹쮷(), nj.쮹쮌());

    public static bbLoc Text14 = new bbLoc(nj.쮹쯓(), nj.쮉쯴());

    /// <summary>
    /// First of the four-argument entries: after the first two nj results comes
    /// bbLocalizationPriority.Low, then a third nj result. Text15 through Text17 share this shape.
    /// </summary>
    public static bbLoc Text15 = new bbLoc(nj.쮹쮦(), nj.쮹쯮(), bbLocalizationPriority.Low, nj.쮹쮶());

    public static bbLoc Text16 = new bbLoc(nj.쮹쮇(), nj.쮉쮘(), bbLocalizationPriority.Low, nj.쮹쯘());

    public static bbLoc Text17 = new bbLoc(nj.쮹쯄(), nj.쮹쯳(), bbLocalizationPriority.Low, nj.쮹쮿());

    /// <summary>
    /// Back to the two-argument form, which runs from Text18 through Text35.
    /// </summary>
    public static bbLoc Text18 = new bbLoc(nj.쮹쮥(), nj.쮹쯠());

    public static bbLoc Text19 = new bbLoc(nj.쮹쮒(), nj.쮹쯙());

    public static bbLoc Text20 = new bbLoc(nj.쮹쮁(), nj.쮉쯈());

    public static bbLoc Text21 = new bbLoc(nj.쮹쯔(), nj.쮩쯒());

    public static bbLoc Text22 = new bbLoc(nj.쮩쯚(), nj.쮩쮉());

    public static bbLoc Text23 = new bbLoc(nj.쮩쯪(), nj.쮩쮜());

    public static bbLoc Text24 = new bbLoc(nj.쮩쯛(), nj.쮩찀());

    public static bbLoc Text25 = new bbLoc(nj.쮩쮹(), nj.쮩쮩());

    public static bbLoc Text26 = new bbLoc(nj.쮩쮢(), nj.쮩쯣());

    public static bbLoc Text27 = new bbLoc(nj.쮩쯦(), nj.쮩쯬());

    public static bbLoc Text28 = new bbLoc(nj.쮩쮲(), nj.쮉쮚());

    public static bbLoc Text29 = new bbLoc(nj.쮩쮝(), nj.쮩쯶());

    public static bbLoc Text30 = new bbLoc(nj.쮩쮯(), nj.쮩쮮());

    public static bbLoc Text31 = new bbLoc(nj.쮩쯸(), nj.쮩쮨());

    public static bbLoc Text32 = new bbLoc(nj.쮩쮫(), nj.쮩쯼());

    public static bbLoc Text33 = new bbLoc(nj.쮩쯻(), nj.쮩쯑());

    public static bbLoc Text34 = new bbLoc(nj.쮩쯰(), nj.쮩쮺());

    public static bbLoc Text35 = new bbLoc(nj.쮩쯏(), nj.쮉쮨());

    /// <summary>
    /// Start of the longest run of Low-priority entries, thirty-seven fields ending at Text72. A
    /// new entry of this kind should keep the same argument order: two nj results, the priority,
    /// then the third nj result.
    /// </summary>
    public static bbLoc Text36 = new bbLoc(nj.쮩쮗(), nj.쮩쯞(), bbLocalizationPriority.Low, nj.쮩쮄());

    public static bbLoc Text37 = new bbLoc(nj.쮩쯫(), nj.쮩쮣(), bbLocalizationPriority.Low, nj.쮩쯎());

    public static bbLoc Text38 = new bbLoc(nj.쮩쮻(), nj.쮩쯀(), bbLocalizationPriority.Low, nj.쮩쮅());

    public static bbLoc Text39 = new bbLoc(nj.쮩쯟(), nj.쮩쯕(), bbLocalizationPriority.Low, nj.쮩쯨());

    public static bbLoc Text40 = new bbLoc(nj.쮩쮍(), nj.쮩쮰(), bbLocalizationPriority.Low, nj.쮩쯅());

    public static bbLoc Text41 = new bbLoc(nj.쮩쮑(), nj.쮩쮡(), bbLocalizationPriority.Low, nj.쮩쮓());

    public static bbLoc Text42 = new bbLoc(nj.쮩쯵(), nj.쮩쮳(), bbLocalizationPriority.Low, nj.쮩쮈());

    public static bbLoc Text43 = new bbLoc(nj.쮩쯽(), nj.쮩쯾(), bbLocalizationPriority.Low, nj.쮩쮤());

    public static bbLoc Text44 = new bbLoc(nj.쮩쮽(), nj.쮩쯥(), bbLocalizationPriority.Low, nj.쮩쯤());

    public static bbLoc Text45 = new bbLoc(nj.쮩쯌(), nj.쮩쯍(), bbLocalizationPriority.Low, nj.쮩쮊());

    public static bbLoc Text46 = new bbLoc(nj.쮩쯉(), nj.쮩쮃(), bbLocalizationPriority.Low, nj.쮩쮘());

    public static bbLoc Text47 = new bbLoc(nj.쮩쮼(), nj.쮩쯯(), bbLocalizationPriority.Low, nj.쮩쮚());

    public static bbLoc Text48 = new bbLoc(nj.쮩쮎(), nj.쮩쯿(), bbLocalizationPriority.Low, nj.쮩쯧());

    public static bbLoc Text49 = new bbLoc(nj.쮩쮖(), nj.쮩쮪(), bbLocalizationPriority.Low, nj.쮩쮆());

    public static bbLoc Text50 = new bbLoc(nj.쮩쮏(), nj.쮩쯖(), bbLocalizationPriority.Low, nj.쮩쯈());

    public static bbLoc Text51 = new bbLoc(nj.쮩쮠(), nj.쮩쯲(), bbLocalizationPriority.Low, nj.쮩쯹());

    /// <summary>
    /// Entries in this run differ only in the nj calls they pass; the priority is Low for every one
    /// of them.
    /// </summary>
    public static bbLoc Text52 = new bbLoc(nj.쮩쮧(), nj.쮩쮋(), bbLocalizationPriority.Low, nj.쮩쯩());

    public static bbLoc Text53 = new bbLoc(nj.쮩쮐(), nj.쮩쯗(), bbLocalizationPriority.Low, nj.쮩쯋());

    public static bbLoc Text54 = new bbLoc(nj.쮩쮭(), nj.쮩쮱(), bbLocalizationPriority.Low, nj.쮩쮕());

    public static bbLoc Text55 = new bbLoc(nj.쮩쯭(), nj.쮩쯃(), bbLocalizationPriority.Low, nj.쮩쯝());

    public static bbLoc Text56 = new bbLoc(nj.쮩쮟(), nj.쮩쯡(), bbLocalizationPriority.Low, nj.쮩쯴());

    public static bbLoc Text57 = new bbLoc(nj.쮩쮞(), nj.쮩쮴(), bbLocalizationPriority.Low, nj.쮩쯁());

    public static bbLoc Text58 = new bbLoc(nj.쮩쯷(), nj.쮩쯜(), bbLocalizationPriority.Low, nj.쮩쯂());

    public static bbLoc Text59 = new bbLoc(nj.쮩쯺(), nj.쮩쮵(), bbLocalizationPriority.Low, nj.쮩쮸());

    public static bbLoc Text60 = new bbLoc(nj.쮩쮾(), nj.쮩쮔(), bbLocalizationPriority.Low, nj.쮩쯆());

    public static bbLoc Text61 = new bbLoc(nj.쮩쯇(), nj.쮩쯢(), bbLocalizationPriority.Low, nj.쮩쯐());

    public static bbLoc Text62 = new bbLoc(nj.쮩쮂(), nj.쮩쮙(), bbLocalizationPriority.Low, nj.쮩쯱());

    public static bbLoc Text63 = new bbLoc(nj.쮩쮛(), nj.쮩쮬(), bbLocalizationPriority.Low, nj.쮩쯊());

    public static bbLoc Text64 = new bbLoc(nj.쮩쮷(), nj.쮩쮌(), bbLocalizationPriority.Low, nj.쮩쯓());

    public static bbLoc Text65 = new bbLoc(nj.쮩쮦(), nj.쮩쯮(), bbLocalizationPriority.Low, nj.쮩쮶());

    public static bbLoc Text66 = new bbLoc(nj.쮩쮇(), nj.쮩쯘(), bbLocalizationPriority.Low, nj.쮩쯄());

    public static bbLoc Text67 = new bbLoc(nj.쮩쯳(), nj.쮩쮿(), bbLocalizationPriority.Low, nj.쮩쮥());

    public static bbLoc Text68 = new bbLoc(nj.쮩쯠(), nj.쮩쮒(), bbLocalizationPriority.Low, nj.쮩쯙());

    public static bbLoc Text69 = new bbLoc(nj.쮩쮁(), nj.쮩쯔(), bbLocalizationPriority.Low, nj.쮢쯒());

    public static bbLoc Text70 = new bbLoc(nj.쮢쯚(), nj.쮢쮉(), bbLocalizationPriority.Low, nj.쮢쯪());

    public static bbLoc Text71 = new bbLoc(nj.쮢쮜(), nj.쮢쯛(), bbLocalizationPriority.Low, nj.쮢찀());

    public static bbLoc Text72 = new bbLoc(nj.쮢쮹(), nj.쮢쮩(), bbLocalizationPriority.Low, nj.쮢쮢());

    /// <summary>
    /// From here to Text79 the entries return to the two-argument form with no priority.
    /// </summary>
    public static bbLoc Text73 = new bbLoc(nj.쮢쯣(), nj.쮢쯦());

    public static bbLoc Text74 = new bbLoc(nj.쮢쯬(), nj.쮢쮲());

    public static bbLoc Text75 = new bbLoc(nj.쮢쮝(), nj.찀쮷());

    public static bbLoc Text76 = new bbLoc(nj.쮢쯶(), nj.쯛쯜());

    public static bbLoc Text77 = new bbLoc(nj.쮢쮯(), nj.쮢쮮());

    public static bbLoc Text78 = new bbLoc(nj.쮢쯸(), nj.쮢쮨());

    /// <summary>
    /// Last entry. The fields are not readonly, so an assignment anywhere in the assembly replaces
    /// the instance that every later reader of that field gets.
    /// </summary>
    public static bbLoc Text79 = new bbLoc(nj.쮢쮫(), nj.쮢쯼());
}
