namespace BB.Bingo.RoomModules.ShadowCard.Common.Models
{
    /// <summary>
    /// The module's config file; nothing reads a value of it yet, Default is the fallback when the
    /// file is missing.
    /// </summary>
    internal class ShadowCardConfig
    {
        public static readonly ShadowCardConfig Default = new ShadowCardConfig();
    }
}
