using System.Reflection;
namespace lornerex.App.Localization
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public enum bbLocParamType
    {
        Number,
        String,
        DateTime,
        Bool
    }

    /// <summary>
    /// Explicit numbers keep stored or transmitted values stable.
    /// </summary>
    public enum bbLocalizationPriority
    {
        Never = 0,

        Optional = 1,

        Ever = 2
    }
}
