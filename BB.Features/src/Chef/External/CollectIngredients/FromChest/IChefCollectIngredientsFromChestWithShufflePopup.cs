/*
 * Shuffle variant of the from-chest popup that waits for the continue button click under a
 * chest-opening token and hides its ingredients component.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal interface IChefCollectIngredientsFromChestWithShufflePopup : IChefCollectIngredientsFromChestPopupBase
    {
        Task ShowAndWaitContinueButtonClickAsync(CancellationToken openChestToken);
        Task HideIngredientsComponentAsync();
    }
}
