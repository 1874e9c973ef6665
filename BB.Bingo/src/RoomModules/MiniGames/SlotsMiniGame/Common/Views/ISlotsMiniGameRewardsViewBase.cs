/*
 * Declares a slots reward content view that takes a payrow index, a reward model and a collection
 * item view.
 */
using BB.Features.Models.Rewards;
using BB.Assets;

namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common.Views
{
    internal interface ISlotsMiniGameRewardsViewBase : IContentView
    {
        void OnPayrow(int index);
        
        void SetReward(RewardModel reward);
        
        void SetCollectionItem(IContentView item);
    }
}
