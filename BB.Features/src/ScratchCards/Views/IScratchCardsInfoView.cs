using BB.Assets;
using Monosyne;

namespace BB.Features.ScratchCards.Views {
    /// <summary>
    /// Rules of the scratch cards, closed by its play or the back button.
    /// </summary>
    internal interface IScratchCardsInfoView : IContentViewWithResult<Unit> {
    }
}
