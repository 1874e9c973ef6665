/*
 * Plays the slot sounds kept under the view's root. One sound starts the spin, one sound per reel
 * plays when that reel stops, and an optional sound plays per reward type. Each sound is stopped
 * before playing, so a repeat restarts it instead of overlapping.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Models.Rewards;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common.Views
{
    public class SlotsMiniGameSoundsView : UiControl, ISlotsMiniGameSoundsView
    {
        private readonly SoundNode _spinStartSound;
        private readonly SoundNode[] _reelStopSounds;

        public SlotsMiniGameSoundsView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            var startReelsSoundNode = rootNode.FindById<ContainerNode>("reel_start");
            // Uses the first SoundNode found under the "reel_start" container.
            _spinStartSound = startReelsSoundNode.FindByType<SoundNode>()[0];

            var reelsList = new List<SoundNode>();
            // Collects "reel_stop_0", "reel_stop_1" and so on, stopping at the first index whose
            // lookup returns null; the array index therefore equals the reel number.
            for (int i = 0;; i++)
            {
                var reelSoundNode = rootNode.FindById<ContainerNode>($"reel_stop_{i}");
                if (reelSoundNode == null)
                {
                    break;
                }

                reelsList.Add(reelSoundNode.FindByType<SoundNode>()[0]);
            }

            _reelStopSounds = reelsList.ToArray();
        }

        public void PlaySpinStart()
        {
            _spinStartSound.SoundPlayer.Stop();
            _spinStartSound.SoundPlayer.Play();
        }

        public void PlayReelStop(int index)
        {
            // An index outside the collected reels throws IndexOutOfRangeException.
            var reelStop = _reelStopSounds[index];
            reelStop.SoundPlayer.Stop();
            reelStop.SoundPlayer.Play();
        }

        public void PlayRewardSound(RewardModel reward)
        {
            // The reward type's integer value picks the node, for example "symbol_2". Types
            // without a matching node play nothing.
            var rewardSymbol = Content.FindById<ContainerNode>($"symbol_{(int)reward.Type}");
            if (rewardSymbol != null)
            {
                var rewardSound = rewardSymbol.FindByType<SoundNode>()[0];
                rewardSound.Stop();
                rewardSound.Play();
            }
        }
    }
}
