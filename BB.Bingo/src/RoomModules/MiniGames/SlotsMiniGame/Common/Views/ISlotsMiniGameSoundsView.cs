/*
 * Declares sound calls for spin start, each reel stop by index, and a reward-dependent sound.
 */
using BB.Assets;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common.Views
{
    public interface ISlotsMiniGameSoundsView : IContentView
    {
        void PlaySpinStart();
        
        void PlayReelStop(int index);
        
        void PlayRewardSound(RewardModel reward);
    }
}
