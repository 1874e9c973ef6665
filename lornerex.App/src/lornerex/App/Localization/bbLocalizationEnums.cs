/*
 * Declares the kinds of values a localized text parameter can have and the priority values
 * attached to localized texts.
 */
using System.Reflection;
namespace lornerex.App.Localization
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public enum bbLocParamType
    {
        Number,
        String,
        DateTime,
        Bool,
        Text
    }

    public enum bbLocalizationPriority
    {
        /// <summary>
        /// Every member has its own explicit number from 0 to 41, with no aliases. Medium and
        /// MEDIUM, Default and DEFAULT, and Fallback and FallBack are different values, unlike the
        /// same-value aliases in other enums. Never, as 0, is the default of an uninitialised
        /// field.
        /// </summary>
        Never = 0,

        Optional = 1,

        Ever = 2,

        // Values used by the application parts; a text with None is a plain constant and is not
        // sent to the localisation server.
        None = 3,
        Low = 4,
        Normal = 5,
        Medium = 6,
        MEDIUM = 7,
        High = 8,
        Highest = 9,
        Override = 10,
        Default = 11,
        DEFAULT = 12,
        Property = 13,
        BASIC = 14,
        Required = 15,
        Locale = 16,
        UI = 17,
        Fallback = 18,
        FallBack = 19,
        Main = 20,
        ApplicationHigh = 21,
        Application = 22,
        Disabled = 23,
        syslog = 24,
        NoOverload = 25,
        Prim = 26,
        VirtualBrick = 27,
        pDBRIII_Main = 28,
        L2 = 29,
        Empty = 30,
        Administrator = 31,
        TechnicalNote = 32,
        InApp = 33,
        Must = 34,
        Framework = 35,
        k_priorita_uplna = 36,
        Secondary = 37,
        Sec = 38,
        LOWER_WITH_NOTE = 39,
        Community = 40,
        CZ = 41
    }
}
