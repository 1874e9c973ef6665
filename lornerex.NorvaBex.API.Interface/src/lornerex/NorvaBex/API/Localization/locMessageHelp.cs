/*
 * Supplies explanatory data for driver-evaluation violations: the regulation provisions behind a
 * message and a short recommendation for fixing it. On first use, BuildHelp scans locMessages by
 * reflection for MessageHelp arrays and indexes them by message ID in a lazily built dictionary.
 * Citations looks up a message's provisions, takes each provision's localized text from
 * locMessages, and attaches a source link and an official flag from the EU or national source
 * tables. Recommendation prefers a message-specific text and otherwise falls back to a fixed text
 * per violation class.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Interface;
namespace lornerex.NorvaBex.API.Localization {
  /// <summary>
  /// Oficiální znění ustanovení regulace (z EUR-Lex), na kterých je porušení založeno.
  /// </summary>
  public class RegulationCitation {
    /// <summary>
    /// All string properties start as empty strings and Reference as a new LegalReference, so an
    /// object created without setting them holds no nulls.
    /// </summary>
    public LegalReference Reference { get; set; } = new LegalReference();
    public string Provision { get; set; } = "";
    public string Text { get; set; } = "";
    /// <summary>
    /// URL stránky s oficiálním zněním ustanovení (EUR-Lex, e-Sbírka nebo jiná úřední).
    /// </summary>
    public string SourceUrl { get; set; } = "";
    public string SourceName { get; set; } = "";
    /// <summary>
    /// The law code of the source the text is taken from; empty for a citation without a source.
    /// </summary>
    public string SourceId { get; set; } = "";
    /// <summary>
    /// Citations sets this from the source table and the requested language, or when the text
    /// equals the entry's OriginalText; it is false otherwise.
    /// </summary>
    public bool Official { get; set; }
  }

  /// <summary>
  /// Data vysvětlení jedné třídy porušení: chybová zpráva a dotčená ustanovení.
  /// </summary>
  internal sealed class MessageHelp {
    public string MessageID { get; }
    /// <summary>
    /// The array is stored as passed to the constructor, so its order is the order in which
    /// Citations emits the citations.
    /// </summary>
    public LegalReference[] Provisions { get; }

    /// <summary>
    /// With params, callers can list provisions inline; if none are given, Provisions is an empty
    /// array and the message yields no citations.
    /// </summary>
    public MessageHelp(string messageID, params LegalReference[] provisions) {
      MessageID = messageID;
      Provisions = provisions;
    }
  }

  /// <summary>
  /// Doplňující informace o třídách porušení - ustanovení regulace vztažená ke konkrétním ID chybových zpráv.
  /// </summary>
  public static class locMessageHelp {
    /// <summary>
    /// Reads every static field of locMessages, public or not, whose declared type is exactly
    /// MessageHelp[], and skips fields that hold null. Items are indexed by MessageID, ignoring
    /// case; when two items share an ID, the one stored last replaces the earlier one, and
    /// reflection does not guarantee field order. Each item and its MessageID must be non-null,
    /// because a null key makes the indexer throw.
    /// </summary>
    private static Dictionary<string, MessageHelp> BuildHelp() {
      Dictionary<string, MessageHelp> help = new Dictionary<string, MessageHelp>(StringComparer.OrdinalIgnoreCase);
      foreach (FieldInfo field in typeof(locMessages).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
        if (field.FieldType != typeof(MessageHelp[])) {
          continue;
        }
        MessageHelp[] helps = field.GetValue(null) as MessageHelp[];
        if (helps == null) {
          continue;
        }
        foreach (MessageHelp item in helps) {
          help[item.MessageID] = item;
        }
      }
      return help;
    }

    /// <summary>Čísla CELEX předpisů EU pro odkazy na EUR-Lex.</summary>
    private static readonly Dictionary<string, string> Celex = new Dictionary<string, string> {
      ["2002_15_ES"] = "32002L0015",  // směrnice 2002/15/ES
      ["165"] = "32014R0165",     // nařízení (EU) 165/2014
      ["561"] = "32006R0561",     // nařízení (ES) 561/2006
    };

    /// <summary>
    /// Národní prováděcí předpisy: klíč je <see cref="LegalReference.LawCode"/>, hodnoty (URL, název zdroje, jazyk úředního textu).
    /// </summary>
    private static readonly Dictionary<string, (string Url, string Name, string Lang)> NationalSources
      = new Dictionary<string, (string Url, string Name, string Lang)> {
          // Lang is compared by exact string equality with the requested language in Citations, so
          // it must use the same two-letter lowercase form.
          ["CZ_Z111_1994"] = ("https://e-sbirka.gov.cz/sb/1994/111", "e-Sbírka", "cs"),
          ["CZ_NV589_2006"] = ("https://e-sbirka.gov.cz/sb/2006/589", "e-Sbírka", "cs"),
          ["CZ_ZP262_2006"] = ("https://e-sbirka.gov.cz/sb/2006/262", "e-Sbírka", "cs"),
          ["SK_Z462_2007"] = ("https://www.slov-lex.sk/ezbierky/pravne-predpisy/SK/ZZ/2007/462/", "Slov-Lex", "sk"),
          ["HU_KKT_1988"] = ("https://net.jogtar.hu/jogszabaly?docid=98800001.tv", "Jogtár", "hu"),
          ["AETR"] = ("https://e-sbirka.gov.cz/sm/2010/82", "e-Sbírka", "cs"),
        };

    /// <summary>
    /// Jazyky, ve kterých má EUR-Lex dostupný úřední text nařízení; zbylé jazyky EUR-Lex nemá.
    /// </summary>
    private static readonly HashSet<string> EuLanguages = new HashSet<string> {
      "bg", "cs", "da", "de", "el", "en", "es", "et", "fi", "fr", "ga", "hr", "hu", "it", "lt", "lv", "mt", "nl", "pl", "pt", "ro", "sk", "sl", "sv",
    };

    /// <summary>
    /// Vrátí ustanovení regulace vztažená k chybové zprávě, v podobě pro zobrazení na monitoru i export (text už v požadovaném jazyce).
    /// </summary>
    public static List<RegulationCitation> Citations(string messageID, string language = null) {
      // A null messageID makes TryGetValue throw; an ID with no help entry gives an empty list,
      // not null.
      List<RegulationCitation> result = new List<RegulationCitation>();
      if (!help.Value.TryGetValue(messageID, out MessageHelp messageHelp)) {
        return result;
      }
      // lang only decides the official flag and the link language; the text lookups below still
      // receive the original language argument, which may be null.
      string lang = language ?? bbApp.Loc.CurrentLanguage;
      foreach (LegalReference provision in messageHelp.Provisions) {
        string code = locMessages.CitationCode(provision);
        bbLoc provisionLoc = locMessages.Find(code);
        // Provisions whose citation code has no localized entry are dropped without a placeholder,
        // so the result can be shorter than Provisions.
        if (provisionLoc == null) {
          continue;
        }
        // original is the literal wording from the official source for this code, or null; it
        // decides both the national text replacement and the final official check.
        string original = locMessages.CitationOriginal(code);
        RegulationCitation item = new RegulationCitation {
          Reference = provision,
          Provision = locMessages.LocalizeShort(provision, language),
          Text = provisionLoc.GetText(language),
        };
        // Example: LawCode 561 with lang cs gives Official true and a link with the language
        // segment CS. With lang uk, which is not in EuLanguages, Official is false and the link
        // uses EN. EuLanguages and both tables compare case-sensitively, so a lang of CS counts as
        // unofficial.
        if (Celex.TryGetValue(provision.LawCode, out string celex)) {
          bool official = EuLanguages.Contains(lang);
          item.Official = official;
          item.SourceName = "EUR-Lex";
          item.SourceId = provision.LawCode;
          item.SourceUrl = "https://eur-lex.europa.eu/legal-content/" + (official ? lang : "en").ToUpperInvariant() + "/TXT/?uri=CELEX:" + celex;
        } else if (NationalSources.TryGetValue(provision.LawCode, out (string Url, string Name, string Lang) source)) {
          // národní předpis - úřední text je pouze v originálním jazyce
          item.Official = lang == source.Lang;
          item.SourceName = source.Name;
          item.SourceId = provision.LawCode;
          item.SourceUrl = source.Url;
          // The literal wording replaces the database text only when the requested language is the
          // source's own language and such wording exists.
          if (item.Official && original != null) {
            item.Text = original; // literální znění z úředního zdroje; v ostatních jazycích zůstává text z databáze
          }
        }
        // This covers law codes found in neither table and provisions without a literal wording.
        // If the returned text equals the entry's OriginalText, the citation counts as official,
        // which can also turn an unofficial EU citation to official without changing its link.
        if (original == null && item.Text == provisionLoc.OriginalText) {
          item.Official = true;
        }
        result.Add(item);
      }
      return result;
    }

    /// <summary>
    /// Doporučení k odstranění porušení - krátký text v jazyce zobrazení.
    /// </summary>
    public static string Recommendation(string messageID, MessageClass msgClass, string language = null) {
      // A text registered under the message ID plus the suffix -REC overrides the class text; for
      // a null messageID the key is just -REC.
      bbLoc specific = locMessages.Find(messageID + "-REC");
      if (specific != null) {
        return specific.GetText(language);
      }
      bbLoc recLoc;
      // Classes without a case here, such as BiWeeklyRest, WeeklyNightWorkTime, ThreeWeekRest and
      // Other, get the general recommendation.
      switch (msgClass) {
        case MessageClass.SafetyBreaks: recLoc = LOC_RecSafetyBreaks; break;
        case MessageClass.DailyDrivingTime: recLoc = LOC_RecDailyDriving; break;
        case MessageClass.WeeklyDrivingTime: recLoc = LOC_RecWeeklyDriving; break;
        case MessageClass.BiWeeklyDrivingTime: recLoc = LOC_RecBiWeeklyDriving; break;
        case MessageClass.DailyRest: recLoc = LOC_RecDailyRest; break;
        case MessageClass.WeeklyRest: recLoc = LOC_RecWeeklyRest; break;
        case MessageClass.ActivityDocumentation: recLoc = LOC_RecActivityDocs; break;
        case MessageClass.TachographRecords: recLoc = LOC_RecTachographRecords; break;
        case MessageClass.WorkBreaks: recLoc = LOC_RecWorkBreaks; break;
        case MessageClass.ShiftLength:
        case MessageClass.NightShiftLength: recLoc = LOC_RecShiftLength; break;
        case MessageClass.WeeklyWorkTime: recLoc = LOC_RecWeeklyWorkTime; break;
        default: recLoc = LOC_RecDefault; break;
      }
      return recLoc.GetText(language);
    }
    #region recommendations

    // Doporučení k odstranění porušení - krátké texty podle třídy porušení.

    private static readonly bbLoc LOC_RecSafetyBreaks = new bbLoc("ab5ca32d-2a45-4d76-be02-c6b8e2f49d15",
      "Nejpozději po 4,5 hodinách řízení čerpejte přestávku alespoň 45 minut. Lze ji rozdělit na přestávku 15 minut a navazující přestávku 30 minut.",
      bbLocalizationPriority.Normal, "vyhodnocení řidiče - doporučení k odstranění porušení bezpečnostních přestávek");
    /// <summary>
    /// Like the other recommendation fields, this one is private and reachable only through
    /// Recommendation.
    /// </summary>
    private static readonly bbLoc LOC_RecDailyDriving = new bbLoc("468cf75a-7a19-4d7d-8dde-503d2943c49d",
      "Denní doba řízení nesmí přesáhnout 9 hodin; nejvýše dvakrát v týdnu ji lze prodloužit na 10 hodin. Plánujte směny s rezervou na dojezd a hledání parkování.",
      bbLocalizationPriority.Normal, "vyhodnocení řidiče - doporučení k odstranění porušení denní doby řízení");
    private static readonly bbLoc LOC_RecWeeklyDriving = new bbLoc("1c732ab2-b4d4-4e73-a5fc-02723bb820ae",
      "Týdenní doba řízení nesmí přesáhnout 56 hodin.",
      bbLocalizationPriority.Normal, "vyhodnocení řidiče - doporučení k odstranění porušení týdenní doby řízení");
    private static readonly bbLoc LOC_RecBiWeeklyDriving = new bbLoc("b6a8b9c2-a5d5-4eaa-b442-2db24e511f20",
      "Celková doba řízení za dva po sobě následující týdny nesmí přesáhnout 90 hodin.",
      bbLocalizationPriority.Normal, "vyhodnocení řidiče - doporučení k odstranění porušení dvoutýdenní doby řízení");
    private static readonly bbLoc LOC_RecDailyRest = new bbLoc("0d0a49d0-972c-4422-9f81-8e25a7c8854f",
      "Denní odpočinek musí činit alespoň 11 hodin; nejvýše třikrát mezi dvěma týdenními odpočinky jej lze zkrátit na 9 hodin, případně rozdělit na 3 + 9 hodin.",
      bbLocalizationPriority.Normal, "vyhodnocení řidiče - doporučení k odstranění porušení denního odpočinku");
    private static readonly bbLoc LOC_RecWeeklyRest = new bbLoc("8d990f3d-96b3-453e-a001-cdeb1de684ad",
      "Týdenní odpočinek musí činit alespoň 45 hodin; zkrácený odpočinek (min. 24 hodin) je nutné nahradit vcelku do konce třetího následujícího týdne.",
      bbLocalizationPriority.Normal, "vyhodnocení řidiče - doporučení k odstranění porušení týdenního odpočinku");
    private static readonly bbLoc LOC_RecActivityDocs = new bbLoc("33dc8917-477f-4514-8d85-ef6a8ea1d76b",
      "Doložte činnost řidiče za nedoložené období — záznamem na kartě, potvrzením o činnostech vystaveným dopravcem, nebo manuálním záznamem.",
      bbLocalizationPriority.Normal, "vyhodnocení řidiče - doporučení k odstranění porušení nedoložené činnosti");
    private static readonly bbLoc LOC_RecTachographRecords = new bbLoc("b4bb1f20-ab1f-48fe-b54a-3d925afb670f",
      "Poučte řidiče o povinnostech záznamu na tachografu (symboly zemí na začátku a konci směny, ruční záznamy) a kontrolujte záznamy při stahování karty.",
      bbLocalizationPriority.Normal, "vyhodnocení řidiče - doporučení k odstranění porušení povinností záznamu na tachografu");
    private static readonly bbLoc LOC_RecWorkBreaks = new bbLoc("ec43cdba-efbd-4e36-80b5-384b6a513e1f",
      "Po 6 hodinách práce čerpejte přestávku alespoň 30 minut (při práci nad 9 hodin 45 minut); lze dělit na úseky po 15 minutách.",
      bbLocalizationPriority.Normal, "vyhodnocení řidiče - doporučení k odstranění porušení přestávek v práci");
    /// <summary>
    /// Recommendation uses this entry for both ShiftLength and NightShiftLength.
    /// </summary>
    private static readonly bbLoc LOC_RecShiftLength = new bbLoc("6b7db06e-0073-40f7-a7be-400fac1394c4",
      "Délka směny zahrnující noční práci nesmí přesáhnout 10 hodin během 24 hodin po sobě jdoucích.",
      bbLocalizationPriority.Normal, "vyhodnocení řidiče - doporučení k odstranění porušení délky (noční) směny");
    private static readonly bbLoc LOC_RecWeeklyWorkTime = new bbLoc("5a05c11a-ac02-4df5-b352-00b9a71d87ed",
      "Týdenní pracovní doba nesmí přesáhnout 48 hodin; prodloužit ji lze až na 60 hodin, pokud průměr za vyrovnávací období nepřesáhne 48 hodin.",
      bbLocalizationPriority.Normal, "vyhodnocení řidiče - doporučení k odstranění porušení týdenní pracovní doby");
    /// <summary>
    /// This is the fallback for every class not matched in Recommendation, so the switch there
    /// always assigns a non-null entry.
    /// </summary>
    private static readonly bbLoc LOC_RecDefault = new bbLoc("2548df56-436f-4d75-af18-b810d389876f",
      "Poučte řidiče o příslušných pravidlech a naplánujte provoz tak, aby se porušení neopakovalo.",
      bbLocalizationPriority.Normal, "vyhodnocení řidiče - obecné doporučení k odstranění porušení (ostatní typy)");

    /// <summary>
    /// The dictionary is built once, when Citations first reads Value. Lazy's default mode runs
    /// BuildHelp on one thread and shares the result, and an exception from BuildHelp is cached and
    /// rethrown on later reads.
    /// </summary>
    private static readonly Lazy<Dictionary<string, MessageHelp>> help = new Lazy<Dictionary<string, MessageHelp>>(BuildHelp);
    #endregion
  }
}
