/*
 * Plays the module's sounds by id through the base class, using one sound player per sounds asset
 * supplied by the path resolver. It remembers the id of the last celebration sound it played so
 * other code can read it back.
 */
using System;
using BB.Bingo.Common.Sounds;
using BB.Utils;

namespace BB.Bingo.RoomModules.YouCanWin.Common
{
    internal class YouCanWinSoundPlayer : BingoModuleSoundPlayerBase, IYouCanWinSoundPlayer
    {
        /// <summary>
        /// Empty until the first celebration sound is played; it is updated before the sound
        /// starts.
        /// </summary>
        private string _lastBingoCelebrationSoundId = string.Empty;

        public YouCanWinSoundPlayer(IYouCanWinPathResolver youCanWinPathResolver, Func<string, ICustomBingoSoundPlayer> soundPlayerFactory)
        {
            string[] soundsPaths = youCanWinPathResolver.ResolveSoundsPaths();
            SoundPlayers = soundsPaths.SelectArray(soundPlayerFactory);
        }

        protected override ICustomBingoSoundPlayer[] SoundPlayers { get; }

        public void PlayCreditsSound(int mode)
        {
            // Mode 3, for example, plays rise_credits_3.
            PlaySound($"rise_credits_{mode}");
        }

        public void PlayBoardItemWinSound()
        {
            PlaySound("update_place");
        }

        /// <summary>
        /// For place 1, the current player and a full sound, the id is
        /// celebration_1_line_popup_current_long; other players get other, and short sounds get
        /// short.
        /// </summary>
        public void PlayBingoCelebrationSound(int place, bool isCurrentPlayerWon, bool isFullSound)
        {
            string currentPlayerAlias = isCurrentPlayerWon ? "current" : "other";
            string postfix = isFullSound ? "long" : "short";

            _lastBingoCelebrationSoundId = $"celebration_{place}_line_popup_{currentPlayerAlias}_{postfix}";

            PlaySound(_lastBingoCelebrationSoundId);
        }

        public string GetLastBingoCelebrationSoundId()
        {
            return _lastBingoCelebrationSoundId;
        }
    }
}
