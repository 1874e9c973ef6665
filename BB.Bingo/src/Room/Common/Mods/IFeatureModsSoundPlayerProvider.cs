/*
 * Maps a bingo modifier to the sound player that serves it.
 */
using BB.Bingo.Common.Sounds;

namespace BB.Bingo.Room.Common.Mods
{
    public interface IFeatureModsSoundPlayerProvider
    {
        IBingoSoundPlayer Provide(BingoModifiers mod);
    }
}
