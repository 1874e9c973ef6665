/*
 * Creates one sound player per merge sound path through the injected factory. It hands them to the
 * base class, whose PlaySound is used to play the item fly sound.
 */
using BB.Bingo.Common.Sounds;
using BB.Utils;

using System;

namespace BB.Bingo.RoomModules.Merge.Common
{
    internal class MergeSoundPlayer : BingoModuleSoundPlayerBase, IMergeSoundPlayer
    {
        private readonly ICustomBingoSoundPlayer[] _soundPlayers;

        public MergeSoundPlayer(IMergePathResolver mergePathResolver,
            Func<string, ICustomBingoSoundPlayer> soundPlayerFactory)
        {
            // The resolver returns exactly one path here, so this yields a single player.
            var paths = mergePathResolver.ResolveSoundsPaths();
            _soundPlayers = paths.SelectArray(soundPlayerFactory);
        }

        protected override ICustomBingoSoundPlayer[] SoundPlayers => _soundPlayers;

        public void PlayMergeSound()
        {
            PlaySound("sound_item_fly");
        }
    }
}
