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
    public string OriginalText { get; init; } = "";

    public bbLocalizationPriority Priority { get; init; } = bbLocalizationPriority.Optional;

    /// <summary>Note for translators.</summary>
    public string Description { get; init; } = "";

    /// <summary>Data code under which the text is looked up by stored values (may be null).</summary>
    public string? Code { get; init; }

    public bbLoc() { }

    public bbLoc(string id, string originalText, bbLocalizationPriority priority = bbLocalizationPriority.Optional, string notes = "")
    {
        ID = id ?? "";
        OriginalText = originalText ?? "";
        Priority = priority;
        Description = notes ?? "";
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
        if (bbApp.IsInitialized)
        {
            if (string.IsNullOrEmpty(lang)) lang = bbApp.Loc.CurrentLanguage;
            text = string.IsNullOrEmpty(ID) ? OriginalText : bbApp.Loc.GetText(lang, ID, OriginalText);
        }
        else
            text = OriginalText;

        if (parameters == null || parameters.Count == 0) return text ?? "";
        return Fill(text ?? "", parameters, lang);
    }

    public string GetText(string? language, params bbLocParam[] parameters) => GetText(language, new List<bbLocParam>(parameters));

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
