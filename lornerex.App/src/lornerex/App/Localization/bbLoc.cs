using System;
using System.Collections.Generic;
using System.Globalization;

namespace lornerex.App.Localization;

/// <summary>
/// A localised text: key (ID), default text in the original language, priority and a note for the
/// translator. GetText gives the text of the language pack when it holds the key, otherwise the
/// default text; parameters fill the placeholders #1, #2, ... (also {0}, {1}, ... and {FORMAT}).
/// Static bbLoc fields are found by reflection and sent to the localisation server as keys.
/// </summary>
public class bbLoc
{
    /// <summary>Key of the text.</summary>
    public string ID { get; init; } = "";

    /// <summary>Default text in the application's original language.</summary>
    public string OriginalText { get => originalText; init => originalText = value ?? ""; }
    private string originalText = "";

    public bbLocalizationPriority Priority { get; init; } = bbLocalizationPriority.Optional;

    /// <summary>Note for translators.</summary>
    public string Description { get; init; } = "";

    /// <summary>Data code under which the text is looked up by stored values (may be null).</summary>
    public string? Code { get; init; }

    public bbLoc() { }

    // Texts given per language in the initialiser ({ cs = ..., en = ..., it = ... }), used by texts
    // without a key: GetText picks the language asked for, else the original language, else the first.
    private Dictionary<string, string>? byLanguage;

    public string cs { get => LanguageText("cs"); init => SetLanguageText("cs", value); }
    public string en { get => LanguageText("en"); init => SetLanguageText("en", value); }
    public string it { get => LanguageText("it"); init => SetLanguageText("it", value); }

    private string LanguageText(string language) => byLanguage != null && byLanguage.TryGetValue(language, out var t) ? t : "";

    private void SetLanguageText(string language, string text)
    {
        (byLanguage ??= new Dictionary<string, string>())[language] = text ?? "";
        if (string.IsNullOrEmpty(originalText)) originalText = text ?? "";
    }

    private string TextForLanguage(string? language)
    {
        if (!string.IsNullOrEmpty(language) && byLanguage!.TryGetValue(language, out var t)) return t;
        if (bbApp.IsInitialized && byLanguage!.TryGetValue(bbApp.Loc.OriginalLanguage, out t)) return t;
        return OriginalText;
    }

    public bbLoc(string id, string originalText, bbLocalizationPriority priority = bbLocalizationPriority.Optional, string notes = "")
    {
        ID = id ?? "";
        OriginalText = originalText ?? "";
        Priority = priority;
        Description = notes ?? "";
    }

    /// <summary>
    /// A text known only by the ids of the hidden text table (not in the sources): the ids, in hex,
    /// stand as its key and text.
    /// </summary>
    public bbLoc(int id, int check)
        : this(id.ToString("x4", System.Globalization.CultureInfo.InvariantCulture) + check.ToString("x4", System.Globalization.CultureInfo.InvariantCulture),
               id.ToString("x4", System.Globalization.CultureInfo.InvariantCulture) + check.ToString("x4", System.Globalization.CultureInfo.InvariantCulture))
    {
    }

    /// <summary>
    /// A text given by its number in a hidden text table (table, entry, description entry): the key is "table.entry",
    /// and the text, not readable here, is the key itself.
    /// </summary>
    public bbLoc(int table, int id, bbLocalizationPriority priority, int notes)
        : this(table + "." + id, table + "." + id, priority, table + "." + notes)
    {
    }

    public bbLoc(string code, string id, string originalText, bbLocalizationPriority priority, string description)
        : this(id, originalText, priority, description)
    {
        Code = code;
    }

    /// <summary>
    /// Text in the given language (null = current language), with the parameters filled in. Before
    /// bbApp is initialised, and for keys the language pack lacks, this is the default text.
    /// </summary>
    public string GetText(string? language = null, List<bbLocParam>? parameters = null)
    {
        string lang = language;
        string text;
        if (bbApp.IsInitialized && string.IsNullOrEmpty(lang)) lang = bbApp.Loc.CurrentLanguage;
        if (byLanguage != null && string.IsNullOrEmpty(ID))
            text = TextForLanguage(lang);
        else if (bbApp.IsInitialized)
            text = string.IsNullOrEmpty(ID) ? OriginalText : bbApp.Loc.GetText(lang, ID, OriginalText);
        else
            text = OriginalText;

        if (parameters == null || parameters.Count == 0) return text ?? "";
        return Fill(text ?? "", parameters, lang);
    }

    private static string Fill(string text, List<bbLocParam> parameters, string? language)
    {
        // Without a language (bbApp not initialised) the values are formatted invariantly.
        string lang = language ?? "";
        // Highest index first, so #1 does not eat the start of #10.
        for (int i = parameters.Count - 1; i >= 0; i--)
        {
            bbLocParam p = parameters[i];
            string value = p?.ToString(lang) ?? "";
            text = text.Replace("#" + (i + 1).ToString(CultureInfo.InvariantCulture), value)
                       .Replace("{" + i.ToString(CultureInfo.InvariantCulture) + "}", value);
            if (!string.IsNullOrEmpty(p?.Format))
                text = text.Replace("{" + p.Format.ToUpperInvariant() + "}", value);
        }
        return text;
    }

    public override string ToString() => GetText();

    public static implicit operator string(bbLoc loc) => loc?.GetText() ?? "";
}
