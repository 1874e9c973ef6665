/*
 * A popup with a Unit result that can be awaited until it is shown and plays a completion
 * animation for a long points value.
 */
using System.Threading.Tasks;
using BB.Assets;
using Monosyne;

namespace BB.Features.ScratchCards.Views
{
    public interface IScratchCardsCollectItemsPopup : IContentViewWithResult<Unit>
    {
         Task WaitUntilShowedAsync();
         Task ShowCompleteAnimationAsync(long points);
    }
}
