namespace BB.Bingo.RoomModules.DaubByColor.Common.Models
{
    /// <summary>
    /// The feature's skin and settings as the city modules turn it on.
    /// </summary>
    internal class DaubByColorInfoModel
    {
        public DaubByColorInfoModel(string skinName, DaubByColorSettingsModel settings)
        {
            SkinName = skinName;
            Settings = settings;
        }

        public string SkinName { get; }
        public DaubByColorSettingsModel Settings { get; }
    }
}
