/*
 * Maps data codes to localized texts for legal norms and for references to their provisions.
 * Static bbLoc fields that hold a key with a data code feed a case-insensitive index, built by
 * reflection on first use, which Localize and Find query. The norm and law lookups do not use that
 * index: they switch on fixed codes and read the fields directly. Citation codes are derived from
 * a LegalReference as CIT-law-section[-subsection][-point], and an optional original wording is
 * kept under the same code in a lazily created static dictionary. LocalizeLong and LocalizeShort
 * combine LocalizeLawCode with LocalizeSection into one reference string.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using lornerex.App.Localization;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.API.Localization
{
    public partial class locMessages
    {
        /// <summary>
        /// Suffix přidávaný k ID klíče s doporučujícím (stručným) zněním stejnojmenného základního klíče
        /// </summary>
        public const string RECOMMENDATION_SUFFIX = "-REC";

        /// <summary>
        /// Originální znění literálních citací předpisových odstavců, indexované kódem CIT-*.
        /// Vyplňuje se při vytváření citací s originálním zněním.
        /// </summary>
        private static Dictionary<string, string> citationOriginals;

        // --- Konstanty pro identifikaci předpisů ---
        private const string LAW_165_2014 = "165";

        // --- Lokalizační kontext pro doslovné citace předpisů ---
        private const string CTX_CIT_165_2014 = "doslovná citace předpisu: nařízení Evropského parlamentu a Rady (EU) č. 165/2014 o tachografech v silniční dopravě ve znění nařízení (EU) 2020/1054 (CELEX 32014R0165), #UST#; NEPŘEKLÁDEJ volně - převezmi přesné znění z úřední jazykové verze konsolidovaného znění na EUR-Lex (https://eur-lex.europa.eu/legal-content/XX/TXT/?uri=CELEX:32014R0165, XX = kód jazyka); pokud jazyk není úředním jazykem EU, přelož věrně z anglického znění; zachovej číslování a zalomení řádků";
        /// <summary>
        /// Each LAW_ value is the exact string that the switch-based lookups below compare against.
        /// Each CTX_CIT_ text is translator-facing context for verbatim citations of that law: it
        /// carries a #UST# placeholder and asks for the official wording rather than a free
        /// translation.
        /// </summary>
        private const string LAW_2002_15_ES = "2002_15_ES";
        private const string CTX_CIT_2002_15_ES = "doslovná citace předpisu: směrnice 2002/15/ES (CELEX 32002L0015), #UST#; NEPŘEKLÁDEJ volně - převezmi přesné znění z úřední jazykové verze na EUR-Lex (https://eur-lex.europa.eu/legal-content/XX/TXT/?uri=CELEX:32002L0015, XX = kód jazyka); pokud jazyk není úředním jazykem EU, přelož věrně z anglického znění; zachovej číslování, odrážky a zalomení řádků; […] označuje vynechanou část";
        private const string LAW_561_2006 = "561";
        private const string CTX_CIT_561_2006 = "doslovná citace předpisu: nařízení Evropského parlamentu a Rady (ES) č. 561/2006 o harmonizaci některých předpisů v sociální oblasti týkajících se silniční dopravy, ve znění pozdějších předpisů (CELEX 32006R0561), #UST#; NEPŘEKLÁDEJ volně - převezmi přesné znění z úřední jazykové verze konsolidovaného znění na EUR-Lex (https://eur-lex.europa.eu/legal-content/XX/TXT/?uri=CELEX:32006R0561, XX = kód jazyka); pokud jazyk není úředním jazykem EU, přelož věrně z anglického znění; zachovej číslování a zalomení řádků";
        private const string LAW_AETR = "AETR";
        private const string CTX_CIT_AETR = "doslovná citace Evropské dohody o práci osádek vozidel v mezinárodní silniční dopravě (AETR) ve znění změn platných od 20. 9. 2010, #UST#; český text je úřední překlad (sdělení č. 82/2010 Sb. m. s.); autentická znění dohody jsou anglické, francouzské a ruské - v těchto jazycích převezmi přesné autentické znění (OSN/EHK), v ostatních jazycích převezmi úřední překlad dohody AETR do daného jazyka, je-li ti přesně známý, jinak přelož věrně a přesně jako právní text, bez zkracování a výkladu; zachovej číslování odstavců, písmen a bodů; zkratku AETR nepřekládej; v aplikaci se překlad označí jako neoficiální";
        /// <summary>
        /// The LAW_CZ_, LAW_HU_ and LAW_SK_ values match the literal case labels in
        /// LocalizeLawCode, which resolve to the law_ fields rather than to the n_ norm names.
        /// </summary>
        private const string LAW_CZ_NV589_2006 = "CZ_NV589_2006";
        private const string CTX_CIT_CZ_NV589_2006 = "doslovná citace českého předpisu: nařízení vlády č. 589/2006 Sb., kterým se stanoví odchylná úprava pracovní doby a doby odpočinku zaměstnanců v dopravě, #UST#; úřední znění existuje jen v češtině - přelož věrně a přesně jako právní text, bez zkracování a výkladu; zachovej číslování odstavců a písmen; číslo předpisu a 'Sb.' nepřekládej; […] označuje vynechanou část; v aplikaci se překlad označí jako neoficiální";
        private const string LAW_CZ_Z111_1994 = "CZ_Z111_1994";
        private const string CTX_CIT_CZ_Z111_1994 = "doslovná citace českého předpisu: zákon č. 111/1994 Sb., o silniční dopravě, #UST#; úřední znění existuje jen v češtině - přelož věrně a přesně jako právní text, bez zkracování a výkladu; zachovej číslování odstavců; číslo zákona a 'Sb.' nepřekládej; v aplikaci se překlad označí jako neoficiální";
        private const string LAW_CZ_ZP262_2006 = "CZ_ZP262_2006";
        private const string CTX_CIT_CZ_ZP262_2006 = "doslovná citace českého předpisu: zákon č. 262/2006 Sb., zákoník práce, #UST#; úřední znění existuje jen v češtině - přelož věrně a přesně jako právní text, bez zkracování a výkladu; zachovej číslování odstavců a písmen; číslo předpisu a 'Sb.' nepřekládej; […] označuje vynechanou část; v aplikaci se překlad označí jako neoficiální";
        private const string LAW_HU_KKT_1988 = "HU_KKT_1988";
        private const string CTX_CIT_HU_KKT_1988 = "neoficiální český překlad ustanovení maďarského předpisu: zákon 1988. évi I. törvény a közúti közlekedésről (Kkt.), #UST#; přelož věrně a přesně jako právní text, bez zkracování a výkladu; zachovej číslování odstavců a písmen; číslo předpisu a zkratky (Kkt., Mt., AETR) nepřekládej; v maďarštině se místo překladu zobrazuje úřední znění, v ostatních jazycích se překlad označí jako neoficiální";
        private const string LAW_SK_Z462_2007 = "SK_Z462_2007";
        private const string CTX_CIT_SK_Z462_2007 = "neoficiální český překlad ustanovení slovenského předpisu: zákon č. 462/2007 Z. z. o organizaci pracovní doby v dopravě, #UST#; přelož věrně a přesně jako právní text, bez zkracování a výkladu; zachovej číslování odstavců a písmen; číslo předpisu a 'Z. z.' nepřekládej; ve slovenštině se místo překladu zobrazuje úřední znění, v ostatních jazycích se překlad označí jako neoficiální";

        // Indexovaný pohled pro lookup podle code - postaven reflexí z polí výše (jediný zdroj pravdy)
        private static readonly Lazy<Dictionary<string, bbLoc>> map = new Lazy<Dictionary<string, bbLoc>>(BuildMap);

        // Obecné šablony typové podoby: číslo článku, odstavec článku a kratší zobrazovací verze
        public static bbLoc locClanekLong;
        /// <summary>
        /// Used with locClanekLong only in long format, where both are read as plain words without
        /// parameters and placed before the numbers by LocalizeSection.
        /// </summary>
        public static bbLoc locOdstavecLong;
        /// <summary>
        /// The Sablona templates are used only in short format, and each is rendered with exactly
        /// one text parameter holding the bare number or letter, such as 8 for an article or a for
        /// a letter.
        /// </summary>
        public static bbLoc locClanekSablona;
        public static bbLoc locOdstavecSablona;
        public static bbLoc locPismenoSablona;
        public static bbLoc locParagrafSablona;

        /// <summary>
        /// The law_ keys serve only LocalizeLawCode, for codes that name a whole statute rather
        /// than a catalogue norm.
        /// </summary>
        public static bbLoc law_CZ_NV589_2006;
        public static bbLoc law_CZ_ZP262_2006;
        public static bbLoc law_CZ_Z111_1994;

        /// <summary>
        /// Slovak and Hungarian statute names, also reached only through LocalizeLawCode.
        /// </summary>
        public static bbLoc law_SK_Z462_2007;
        public static bbLoc law_HU_KKT_1988;

        /// <summary>
        /// Reached only through the AETR_PRILOHA case of LocalizeLawCode.
        /// </summary>
        public static bbLoc law_AETR_PRILOHA;
        /// <summary>
        /// The n_ norma keys hold the norm names shared by LocalizeNormName and LocalizeLawCode.
        /// The norm_ summary and explanation pairs serve LocalizeNormSummary and
        /// LocalizeNormExplanation.
        /// </summary>
        public static bbLoc n_165_norma;
        public static bbLoc n_2002_15_ES_norma;
        public static bbLoc norm_2002_15_ES_summary;
        public static bbLoc norm_2002_15_ES_explanation;
        public static bbLoc norm_462_summary;
        public static bbLoc norm_462_explanation;
        public static bbLoc n_462_norma;
        /// <summary>
        /// Has a name but no summary or explanation, so those two lookups return an empty string
        /// for 462SK, as they also do for 165.
        /// </summary>
        public static bbLoc n_462SK_norma;
        public static bbLoc norm_462_MHD_2021_summary;
        public static bbLoc norm_462_MHD_2021_explanation;
        public static bbLoc n_462_MHD_2021_norma;
        public static bbLoc norm_462_MHD_PD_summary;
        public static bbLoc norm_462_MHD_PD_explanation;
        public static bbLoc n_462_MHD_PD_norma;
        public static bbLoc norm_561_summary;
        public static bbLoc norm_561_explanation;
        public static bbLoc norm_561_nepravidelna_summary;
        public static bbLoc norm_561_nepravidelna_explanation;
        /// <summary>
        /// This is the key returned for the plain code 561, while 561.nepravidelna uses the next
        /// field.
        /// </summary>
        public static bbLoc n_561_2017_norma;
        public static bbLoc n_561_2017_norma_nepravidelna;
        public static bbLoc norm_589_5A_summary;
        public static bbLoc norm_589_5A_explanation;
        public static bbLoc n_589_5A_norma;
        public static bbLoc norm_589_MHD_summary;
        public static bbLoc norm_589_MHD_explanation;
        public static bbLoc n_589_MHD_norma;
        public static bbLoc norm_589_MHD_PD_summary;
        public static bbLoc norm_589_MHD_PD_explanation;
        public static bbLoc n_589_MHD_PD_norma;
        public static bbLoc norm_AETR_summary;
        public static bbLoc norm_AETR_explanation;
        public static bbLoc norm_AETR_nepravidelna_summary;
        public static bbLoc norm_AETR_nepravidelna_explanation;
        /// <summary>
        /// AETR and AETR.nepravidelna get separate name, summary and explanation keys.
        /// LocalizeLawCode knows only the plain AETR code, so it returns AETR.nepravidelna
        /// unchanged.
        /// </summary>
        public static bbLoc n_AETR_norma;
        public static bbLoc n_AETR_norma_nepravidelna;
        public static bbLoc norm_CZ13_summary;
        public static bbLoc norm_CZ13_explanation;
        public static bbLoc n_CZ13_norma;
        public static bbLoc norm_CZ13_PD_summary;
        public static bbLoc norm_CZ13_PD_explanation;
        public static bbLoc n_CZ13_PD_norma;
        public static bbLoc norm_DRVX_summary;
        public static bbLoc norm_DRVX_explanation;
        public static bbLoc n_DRVX_norma;
        public static bbLoc norm_PD_HUN_summary;
        public static bbLoc norm_PD_HUN_explanation;
        public static bbLoc n_PD_HUN_norma;
        public static bbLoc norm_PRAX_summary;
        public static bbLoc norm_PRAX_explanation;
        public static bbLoc n_PRAX_norma;

        /// <summary>Datový kód lokalizačního klíče</summary>
        public static string CodeOf(bbLoc loc) => loc.Code ?? throw new InvalidOperationException("Lokalizační klíč " + loc.ID + " nemá datový kód");

        /// <summary>
        /// Builds the code index once, on the first access of map.Value from Localize or Find.
        /// Fields that are still null at that moment are left out, and the map is never rebuilt, so
        /// each bbLoc field must be assigned before the first lookup.
        /// </summary>
        private static Dictionary<string, bbLoc> BuildMap()
        {
            // Keys are case-insensitive, so cit-561-8 finds a key coded CIT-561-8. The
            // switch-based lookups below compare case-sensitively.
            var result = new Dictionary<string, bbLoc>(StringComparer.OrdinalIgnoreCase);
            // Both public and private static fields are scanned, so a bbLoc kept private is still
            // reachable by its code.
            foreach (var field in typeof(locMessages).GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic))
            {
                // Skips every non-bbLoc field, such as the Lazy map itself, the dictionary of
                // originals and the string constants.
                if (field.FieldType != typeof(bbLoc)) continue;
                // Keys without a data code cannot be looked up and are dropped. Two fields with
                // the same code do not throw: the one assigned later wins, and reflection gives no
                // fixed field order.
                if (field.GetValue(null) is bbLoc loc && loc.Code != null)
                    result[loc.Code] = loc;
            }
            return result;
        }

        /// <summary>
        /// Vyhledá lokalizované hlášení podle datového kódu
        /// </summary>
        /// <param name="messageID">Kód lokalizačního klíče</param>
        /// <param name="prms"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public static string Localize(string messageID, List<bbLocParam> prms, string language = null)
        {
            // A null or empty code returns an empty string before the lookup, which would throw on
            // null.
            if (string.IsNullOrEmpty(messageID))
            {
                return "";
            }

            // The first call here triggers BuildMap.
            if (map.Value.TryGetValue(messageID, out var loc))
            {
                // The parameters and the language, which may be null, are passed unchanged to the
                // key's GetText.
                return loc.GetText(language, prms);
            }

            // An unknown code comes back unchanged, so callers see the raw code instead of an
            // exception or empty text.
            return messageID;
        }

        /// <summary>
        /// Unlike Localize, this has no empty check and returns null for an unknown code. A null
        /// code makes the dictionary lookup throw ArgumentNullException.
        /// </summary>
        internal static bbLoc Find(string code)
        {
            return map.Value.TryGetValue(code, out var loc) ? loc : null;
        }

        //=== Lokalizace odkazů na předpisy ===

        internal static LegalReference Ref(string lawCode, string section, string subsection = "", string point = "")
            => new LegalReference { LawCode = lawCode, Section = section, Subsection = subsection, Point = point };

        /// <summary>
        /// Datový kód lokalizačního klíče doslovné citace odkazovaného ustanovení předpisu.
        /// Sestaven deterministicky z LegalReference
        /// </summary>
        public static string CitationCode(LegalReference r)
        {
            // For example, LawCode 561, Section 8, Subsection 6 and an empty Point give
            // CIT-561-8-6, and Point a gives CIT-561-8-6-a. The section is appended even when
            // empty, while an empty subsection or point is left out.
            var code = "CIT-" + r.LawCode + "-" + r.Section;
            if (!string.IsNullOrEmpty(r.Subsection)) code += "-" + r.Subsection;
            // Because empty parts are skipped, Subsection a with no point and Point a with no
            // subsection both produce CIT-561-8-a.
            if (!string.IsNullOrEmpty(r.Point)) code += "-" + r.Point;
            return code;
        }

        /// <summary>
        /// Lokalizovaný klíč doslovné citace ustanovení předpisu; kód klíče se odvodí z odkazu
        /// </summary>
        internal static bbLoc Citation(LegalReference r, string id, string text, string context)
            => new bbLoc(CitationCode(r), id, text, bbLocalizationPriority.High, context);

        /// <summary>
        /// Stores the original wording under the same derived code, creating the shared dictionary
        /// on first use. A second citation of the same reference overwrites the stored original.
        /// The key itself comes from the four-argument overload, so the key's Code and the
        /// dictionary entry share one code that CitationOriginal can find.
        /// </summary>
        internal static bbLoc Citation(LegalReference r, string id, string text, string context, string original)
        {
            (citationOriginals ??= new Dictionary<string, string>())[CitationCode(r)] = original;
            return Citation(r, id, text, context);
        }

        /// <summary>
        /// Originální znění odkazovaného ustanovení, pokud je vyplněno
        /// </summary>
        internal static string CitationOriginal(string code)
            => citationOriginals != null && citationOriginals.TryGetValue(code, out var text) ? text : null;

        /// <summary>
        /// Lokalizovaný název diskutovaného předpisu
        /// </summary>
        public static string LocalizeNormName(string normName, string language = null)
        {
            // A null or empty name gives an empty string. Any other name not listed falls through
            // to default and is returned as given.
            if (string.IsNullOrEmpty(normName)) return string.Empty;

            //sjednocení název katalogu <--> název právního předpisu
            switch (normName)
            {
                // Cases are exact, case-sensitive matches. The .nepravidelna variants select their
                // own keys.
                case LAW_165_2014:
                    return n_165_norma.GetText(language);
                case LAW_2002_15_ES:
                    return n_2002_15_ES_norma.GetText(language);
                case "462":
                    return n_462_norma.GetText(language);
                case "462SK":
                    return n_462SK_norma.GetText(language);
                case "462_MHD_2021":
                    return n_462_MHD_2021_norma.GetText(language);
                case "462_MHD_PD":
                    return n_462_MHD_PD_norma.GetText(language);
                case LAW_561_2006:
                    return n_561_2017_norma.GetText(language);
                case "561.nepravidelna":
                    return n_561_2017_norma_nepravidelna.GetText(language);
                case "589_5A":
                    return n_589_5A_norma.GetText(language);
                case "589_MHD":
                    return n_589_MHD_norma.GetText(language);
                case "589_MHD_PD":
                    return n_589_MHD_PD_norma.GetText(language);
                case LAW_AETR:
                    return n_AETR_norma.GetText(language);
                case "AETR.nepravidelna":
                    return n_AETR_norma_nepravidelna.GetText(language);
                case "CZ13":
                    return n_CZ13_norma.GetText(language);
                case "CZ13_PD":
                    return n_CZ13_PD_norma.GetText(language);
                case "PD_HUN":
                    return n_PD_HUN_norma.GetText(language);
                case "DRVX":
                    return n_DRVX_norma.GetText(language);
                case "PRAX":
                    return n_PRAX_norma.GetText(language);
                // Unknown catalogue names are shown as they are instead of being dropped.
                default:
                    return normName;
            }
        }

        /// <summary>
        /// Lokalizované obecné shrnutí diskutovaného předpisu
        /// </summary>
        public static string LocalizeNormSummary(string normName, string language = null)
        {
            // No null check is needed, because a null normName matches no case and reaches
            // default. Only the catalogue names listed here have a summary. For 165, 462SK and any
            // unknown name the result is an empty string, unlike LocalizeNormName, which returns
            // unknown names unchanged.
            switch (normName)
            {
                case LAW_561_2006:
                    return norm_561_summary.GetText(language);
                case "561.nepravidelna":
                    return norm_561_nepravidelna_summary.GetText(language);
                case LAW_AETR:
                    return norm_AETR_summary.GetText(language);
                case "AETR.nepravidelna":
                    return norm_AETR_nepravidelna_summary.GetText(language);
                case "CZ13":
                    return norm_CZ13_summary.GetText(language);
                case "589_MHD":
                    return norm_589_MHD_summary.GetText(language);
                case "462_MHD_2021":
                    return norm_462_MHD_2021_summary.GetText(language);
                case "DRVX":
                    return norm_DRVX_summary.GetText(language);
                case LAW_2002_15_ES:
                    return norm_2002_15_ES_summary.GetText(language);
                case "589_5A":
                    return norm_589_5A_summary.GetText(language);
                case "589_MHD_PD":
                    return norm_589_MHD_PD_summary.GetText(language);
                case "CZ13_PD":
                    return norm_CZ13_PD_summary.GetText(language);
                case "462":
                    return norm_462_summary.GetText(language);
                case "462_MHD_PD":
                    return norm_462_MHD_PD_summary.GetText(language);
                case "PD_HUN":
                    return norm_PD_HUN_summary.GetText(language);
                case "PRAX":
                    return norm_PRAX_summary.GetText(language);

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Lokalizované vysvětlení diskutovaného předpisu
        /// </summary>
        public static string LocalizeNormExplanation(string normName, string language = null)
        {
            // Uses the same set of cases as LocalizeNormSummary, read from the explanation keys.
            // The empty-string default lets callers recognise that no explanation exists.
            switch (normName)
            {
                case LAW_561_2006:
                    return norm_561_explanation.GetText(language);
                case "561.nepravidelna":
                    return norm_561_nepravidelna_explanation.GetText(language);
                case LAW_AETR:
                    return norm_AETR_explanation.GetText(language);
                case "AETR.nepravidelna":
                    return norm_AETR_nepravidelna_explanation.GetText(language);
                case "CZ13":
                    return norm_CZ13_explanation.GetText(language);
                case "589_MHD":
                    return norm_589_MHD_explanation.GetText(language);
                case "462_MHD_2021":
                    return norm_462_MHD_2021_explanation.GetText(language);
                case "DRVX":
                    return norm_DRVX_explanation.GetText(language);
                case LAW_2002_15_ES:
                    return norm_2002_15_ES_explanation.GetText(language);
                case "589_5A":
                    return norm_589_5A_explanation.GetText(language);
                case "589_MHD_PD":
                    return norm_589_MHD_PD_explanation.GetText(language);
                case "CZ13_PD":
                    return norm_CZ13_PD_explanation.GetText(language);
                case "462":
                    return norm_462_explanation.GetText(language);
                case "462_MHD_PD":
                    return norm_462_MHD_PD_explanation.GetText(language);
                case "PD_HUN":
                    return norm_PD_HUN_explanation.GetText(language);
                case "PRAX":
                    return norm_PRAX_explanation.GetText(language);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Lokalizovaný název předpisu (komplexní)
        /// </summary>
        public static string LocalizeLawCode(string lawCode, string language = null)
        {
            // Law codes differ from catalogue names: the .nepravidelna variants are absent and
            // fall through unchanged, while AETR_PRILOHA and the country statute codes are added.
            if (string.IsNullOrEmpty(lawCode)) return string.Empty;

            switch (lawCode)
            {
                case LAW_165_2014:
                    return n_165_norma.GetText(language);
                case LAW_2002_15_ES:
                    return n_2002_15_ES_norma.GetText(language);
                case "462":
                    return n_462_norma.GetText(language);
                case "462SK":
                    return n_462SK_norma.GetText(language);
                case "462_MHD_2021":
                    return n_462_MHD_2021_norma.GetText(language);
                case "462_MHD_PD":
                    return n_462_MHD_PD_norma.GetText(language);
                case LAW_561_2006:
                    return n_561_2017_norma.GetText(language);
                case "589_5A":
                    return n_589_5A_norma.GetText(language);
                case "589_MHD":
                    return n_589_MHD_norma.GetText(language);
                case "589_MHD_PD":
                    return n_589_MHD_PD_norma.GetText(language);
                case LAW_AETR:
                    return n_AETR_norma.GetText(language);
                case "AETR_PRILOHA":
                    return law_AETR_PRILOHA.GetText(language);
                case "CZ13":
                    return n_CZ13_norma.GetText(language);
                case "CZ13_PD":
                    return n_CZ13_PD_norma.GetText(language);
                case "PD_HUN":
                    return n_PD_HUN_norma.GetText(language);
                case "CZ_NV589_2006":  // právní předpisy / Nařízení vlády č. 589/2006 Sb.
                    return law_CZ_NV589_2006.GetText(language);
                case "CZ_ZP262_2006":  // právní předpisy / Zákon č. 262/2006 Sb.
                    return law_CZ_ZP262_2006.GetText(language);
                case "CZ_Z111_1994":  // právní předpisy / Zákon č. 111/1994 Sb.
                    return law_CZ_Z111_1994.GetText(language);
                case "SK_Z462_2007":  // Právní předpisy SK / zákon č. 462/2007 Z. z.
                    return law_SK_Z462_2007.GetText(language);
                case "HU_KKT_1988":  // Právní předpisy (HU) / 1988/I A közúti közlekedésről
                    return law_HU_KKT_1988.GetText(language);
                // An unknown law code is returned as given, so LocalizeLong and LocalizeShort
                // still print something for it.
                default:
                    return lawCode;
            }
        }

        /// <summary>
        /// Lokalizované pojmenování části (paragraf/článek/odstavec/písmeno) - dlouhá nebo krátká forma
        /// </summary>
        public static string LocalizeSection(string section, string subsection, string point, bool longFormat = true, string language = null)
        {
            // Normalises a paragraph section by stripping leading § signs, trimming the rest and
            // prefixing a single § and a space, so §3 and § 3 both become § 3.
            string Paragraf(string s) => "§ " + s.TrimStart('§').Trim();
            // Renders a short-format template in the method's language, with the value as its only
            // text parameter.
            string T(bbLoc template, string value) => template.GetText(language,
                new List<bbLocParam> { bbLocParam.Text(value) });

            // In short format each non-empty part becomes its own template phrase, and the phrases
            // are joined with single spaces, so empty parts leave no stray spaces.
            if (!longFormat)
            {
                var parts = new List<string>();
                // A section starting with § is treated as a paragraph and anything else as an
                // article number. For a paragraph, only the bare number with the § signs and
                // spaces removed is passed to the template.
                if (!string.IsNullOrEmpty(section))
                    parts.Add(section.StartsWith("§") ? T(locParagrafSablona, section.TrimStart('§').Trim()) : T(locClanekSablona, section));
                if (!string.IsNullOrEmpty(subsection))
                    parts.Add(T(locOdstavecSablona, subsection));
                if (!string.IsNullOrEmpty(point))
                    parts.Add(T(locPismenoSablona, point));
                // When all three parts are empty the result is an empty string, which
                // LocalizeShort reads as having no section part.
                return string.Join(" ", parts);
            }

            // Long format reads the two words once and writes the numbers itself instead of using
            // templates.
            var clanekLok = locClanekLong.GetText(language);
            var odstavecLok = locOdstavecLong.GetText(language);

            // For example, section 8, subsection 6 and point a) give the article word, 8, the
            // paragraph word, then 6a). The point is appended directly with no separator. For
            // section §5 with subsection 2, the article word and number are replaced by § 5.
            if (!string.IsNullOrEmpty(section) && !string.IsNullOrEmpty(subsection))
            {
                if (section.StartsWith("§")) return Paragraf(section) + " " + odstavecLok + " " + subsection + point;
                return clanekLok + " " + section + " " + odstavecLok + " " + subsection + point;
            }
            // Without a subsection, the point follows the section directly, so §5 with point a
            // gives § 5a.
            if (!string.IsNullOrEmpty(section))
            {
                if (section.StartsWith("§")) return Paragraf(section) + point;
                return clanekLok + " " + section + point;
            }
            // When the section is empty, the subsection is not used and only the point is
            // returned, or an empty string when the point is null.
            return point ?? "";
        }

        /// <summary>
        /// Lokalizovaný odkaz na ustanovení právního předpisu v dlouhé formě (z LegalReference)
        /// </summary>
        public static string LocalizeLong(LegalReference r, string language = null)
        {
            // A null reference gives empty text. The law name comes from LocalizeLawCode, so
            // unknown codes appear verbatim.
            if (r == null) return string.Empty;
            var lawPart = LocalizeLawCode(r.LawCode, language);
            var sectionPart = LocalizeSection(r.Section, r.Subsection, r.Point, longFormat: true, language: language);
            // For example, LawCode 561, Section 8 and Subsection 6 give the 561 name, a comma and
            // a space, then the long section text. With no section text, only the law name is
            // returned.
            return !string.IsNullOrEmpty(sectionPart) ? $"{lawPart}, {sectionPart}" : lawPart;
        }

        /// <summary>
        /// Lokalizovaný odkaz na ustanovení právního předpisu v krátké formě (z LegalReference)
        /// </summary>
        public static string LocalizeShort(LegalReference r, string language = null)
        {
            // Composes the reference the same way as LocalizeLong, but uses the template-based
            // short section phrases.
            if (r == null) return string.Empty;
            var lawPart = LocalizeLawCode(r.LawCode, language);
            var sectionPart = LocalizeSection(r.Section, r.Subsection, r.Point, longFormat: false, language: language);
            return !string.IsNullOrEmpty(sectionPart) ? $"{lawPart}, {sectionPart}" : lawPart;
        }
    }
}
