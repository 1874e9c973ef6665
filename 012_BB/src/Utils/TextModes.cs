namespace BB.Utils
{
    /// <summary>
    /// Default is listed first, so it is the zero value of the enum.
    /// </summary>
    public enum TextModes
    {
        Default,
        Short,
        Long,
        Singular_Text,
        Plural,
        Full,
        NewFormat,
        LargeText,
        Shortened = Short,
        SeparatedThousands = Long,
        AsIs = Default,
        Normal = Default,
        Standard = Default,
        Combine = 8,
        FormatWithShorting = 9,
        Green = 10,
        Orange = 11
    }
}
