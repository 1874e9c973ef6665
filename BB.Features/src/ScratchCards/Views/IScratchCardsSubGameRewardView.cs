/*
 * A reward view that takes a card number, a state name and added item views.
 */
using BB.Assets;

namespace BB.Features.ScratchCards.Views
{
    internal interface IScratchCardsSubGameRewardView : IContentView
    {
        void SetData(int cardNumber, string stateName);
        void AddItemView(IContentView view);
    }
}
