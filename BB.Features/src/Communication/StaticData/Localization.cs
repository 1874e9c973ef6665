namespace BB.Features.Communication.StaticData
{
    /// <summary>
    /// Codes of the texts that static data names rather than numbers; <see cref="LanguageManager.GetText(string)"/>
    /// looks them up.
    /// </summary>
    public static class Localization
    {
        public const string invite_mayday_share_feature = nameof(invite_mayday_share_feature);
    }
}
