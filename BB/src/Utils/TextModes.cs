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
        OneToOneToShortAndZeroToFourDigits,
        Combine,
        FormatWithShorting,
        Green,
        Orange,
        Number,
        RandomCharactersOnly,
        Small,
        Medium,
        Shortened = Short,
        SeparatedThousands = Long,
        AsIs = Default,
        Normal = Default,
        Standard = Default,
        Plain = Default,
        // The inventory's names: exact credit amounts (Precise, as Long), amounts in plain digits
        // (WesternDigits, as Default); PaddedHuge, the achievement popup's large amounts, is a mode of its own.
        Precise = Long,
        WesternDigits = Default,
        PaddedHuge = Medium + 2,
        short_num = Short,
        // The quest badge's name for its short amounts.
        ShortPrefix = Short,
        // The postcard's reward amounts: thousands separated by commas (Long).
        PointsComma = Long,
        ValueComma = Long,
        // The meta challenge stage and the city tier popup: a reward text in no particular mode.
        None = Default,
        // The dice meta mini game's reward fly-outs: a mode of its own.
        HideAll = Medium + 1,
        // The coloring editor's reward texts: a mode of its own.
        Mermaid = 1701,
        // The daub-o-meter's reward table texts: a mode of its own.
        CenterHorizontalAlignFullScaleByVerticalAndWidth = Medium + 3,
        // The secret key mini game's reward texts: a mode of its own.
        AmountWithIcon = Medium + 4,
        // The pirate round summary's reward box texts: a mode of its own.
        WithSpace = 1401,
        // The gacha's texts: its mini-game's large reward texts (LargeText), its summary's amounts in
        // full digits (no K/M/B shortening, as Long) and its reward names with amounts (a mode of its own).
        Large = LargeText,
        NoKMB = Long,
        NameAndAmount = 1447,
        // The hearts-or-spades ladder's reward texts (HosViewsFactory), as LargeText.
        SuperBigText = LargeText
    }
}
