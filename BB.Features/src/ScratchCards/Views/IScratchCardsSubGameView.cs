/*
 * Common base for sub-game views: spend data, a reveal delay in milliseconds, and the sounds view
 * to play through.
 */
using BB.Assets;
using BB.Features.ScratchCards.Models;

namespace BB.Features.ScratchCards.Views
{
    internal interface IScratchCardsSubGameView : IContentView
    {
        void SetData(ScratchCardsSpendModel model);
        void ConfigureView(int revealDelayMs);
        void SetSoundsView(IScratchCardsSoundsView soundsView);
    }
}
