/*
 * Declares one paytable row: set or clear a slots reward view, highlight with a won flag, and drop
 * the highlight.
 */
using BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common.Views;

namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Paytable.Views
{
    internal interface IPayTableRowComponent
    {
        void SetReward(ISlotsMiniGameRewardsViewBase view);
        
        void ClearReward();
        
        void Highlight(bool isWon);
        
        void DropHighlight();
    }
}
