/*
 * A progress map popup with a Unit result that is also an ICancallable, with its own progress map
 * component and asynchronous show and hide.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.ScratchCards.ProgressMap;
using Monosyne;

namespace BB.Features.ScratchCards.Views
{
    internal interface IScratchCardsProgressMapPopup : IContentViewWithResult<Unit>, ICancallable
    {
        IProgressMapComponent ProgressMapComponent { get; }
        Task ShowAsync();
        Task HideAsync();
    }
}
