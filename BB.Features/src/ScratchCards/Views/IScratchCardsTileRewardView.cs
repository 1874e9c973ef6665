/*
 * A scratch tile that shows one card entity for a card number, with added item views, an
 * asynchronous match animation and a reset.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.ScratchCards.Models;

namespace BB.Features.ScratchCards.Views
{
    internal interface IScratchCardsTileRewardView : IContentView
    {
        void SetData(ScratchCardsCardEntityModel model, int cardNumber);
        void AddItemView(IContentView view);
        Task PlayMatchAsync();
        void Reset();
    }
}
