/*
 * Builds the three collect popup variants: plain, from chest, and from chest with shuffle. Each is
 * created asynchronously in a view context and returned wrapped in an operation result, and each
 * takes a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.External.CollectIngredients.FromChest;
using BB.Features.Chef.External.CollectIngredients.NotFromChest;
using Core;

namespace BB.Features.Chef.External.CollectIngredients
{
    internal interface IChefCollectIngredientsPopupFactory
    {
        Task<IOperationResult<IChefCollectIngredientsPopup>> CreateCollectPopupAsync(
            ChefCollectIngredientsPopupModel model,
            IViewContext viewContext,
            CancellationToken token);

        /// <summary>
        /// The from-chest variant also takes a config and a needAutoClose flag.
        /// </summary>
        Task<IOperationResult<IChefCollectIngredientsFromChestPopup>> CreateCollectFromChestPopupAsync(
            ChefCollectIngredientsFromChestPopupModel model,
            ChefCollectIngredientsFromChestPopupConfig config,
            bool needAutoClose,
            IViewContext viewContext,
            CancellationToken token);

        /// <summary>
        /// The shuffle variant takes a config but no needAutoClose flag, and returns the shuffle
        /// interface, which adds ShowAndWaitContinueButtonClickAsync.
        /// </summary>
        Task<IOperationResult<IChefCollectIngredientsFromChestWithShufflePopup>> CreateCollectFromChestWithShufflePopupAsync(
            ChefCollectIngredientsFromChestWithShufflePopupModel model,
            ChefCollectIngredientsFromChestPopupConfig config,
            IViewContext viewContext,
            CancellationToken token);
    }
}
