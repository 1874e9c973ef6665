/*
 * Reward cell that is set to a named state for a card number, holds a chest view and can enter a
 * match state.
 */
using BB.Assets;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame.Views
{
    public interface IGemsCardsMinigameRewardView : IContentView
    {
        void SetState(int cardNumber, string state);
        void AddChestView(IContentView view);
        void TriggerMatchState();
    }
}
