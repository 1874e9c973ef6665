/*
 * Creates the stamp card views asynchronously: the popup itself, one view per milestone model, and
 * one cooked-dish view per dish view model for the congratulations popup. Each call takes a
 * cancellation token and returns its view inside an operation result, so a failed creation is
 * reported rather than returned as a view.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Popup.SpecialDishStampCard.CongratulationsPopup;
using BB.Features.Chef.Popup.SpecialDishStampCard.Milestones;
using BB.Features.Chef.Popup.SpecialDishStampCard.Models;
using Core;

namespace BB.Features.Chef.Popup.SpecialDishStampCard
{
    internal interface IChefSpecialDishStampCardPopupViewFactory
    {
        Task<IOperationResult<IChefSpecialDishStampCardPopup>> CreateChefSpecialDishStampCardPopupAsync(
            CancellationToken token
        );

        Task<IOperationResult<IChefSpecialDishMilestoneView>> CreateMilestoneViewAsync(
            ChefSpecialDishMilestoneModel milestone,
            CancellationToken token
        );

        Task<IOperationResult<IChefMilestoneCongratulationsDishView>> CreateCookedDishViewAsync(
            ChefMilestoneCongratulationsDishViewModel dish,
            CancellationToken token
        );
    }
}
