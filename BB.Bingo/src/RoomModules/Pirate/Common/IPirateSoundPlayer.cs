using BB.Bingo.Common.Sounds;

namespace BB.Bingo.RoomModules.Pirate.Common
{
    /// <summary>
    /// Plays the pirate sounds from the main and the mini-game bundles.
    /// </summary>
    internal interface IPirateSoundPlayer : IBingoSoundPlayer
    {
    }
}
