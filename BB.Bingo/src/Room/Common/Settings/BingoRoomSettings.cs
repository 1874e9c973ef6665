using BB.Ixtalor;
using DynamicConfig;

namespace BB.Bingo.Room.Common.Settings
{
    /// <summary>
    /// Reads the room flags from the bingo_game section of the dynamic config (false/1 when
    /// missing); the matching URL is handed to the Ixtalor settings.
    /// </summary>
    internal class BingoRoomSettings : IBingoRoomSettings
    {
        private readonly IDynamicConfig _config;
        private readonly IIxtalorSettins _ixtalorSettings;

        public BingoRoomSettings(IDynamicConfig config, IIxtalorSettins ixtalorSettings)
        {
            _config = config;
            _ixtalorSettings = ixtalorSettings;
        }

        public bool IsHardRoundStatesBehaviorActive =>
            _config.TryGet(ConfigConstants.BingoGame_HardRoundStatesBehaviorActive, out bool active) && active;

        public bool IsHardUserStatesBehaviorActive =>
            _config.TryGet(ConfigConstants.BingoGame_HardUserStatesBehaviorActive, out bool active) && active;

        public int PowerUpsCurrencyMultiplier =>
            _config.TryGet(ConfigConstants.BingoGame_PowerUpsCurrencyMultiplier, out int multiplier) ? multiplier : 1;

        public string MatchingUrl
        {
            set => _ixtalorSettings.ProcessMatchingUrl(value);
        }
    }
}
