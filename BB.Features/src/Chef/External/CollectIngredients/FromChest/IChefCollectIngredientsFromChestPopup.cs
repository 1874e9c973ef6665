/*
 * Adds ShowTips and an awaitable ButtonContainerToStartAsync to the shared from-chest popup base.
 */
using System.Threading.Tasks;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal interface IChefCollectIngredientsFromChestPopup : IChefCollectIngredientsFromChestPopupBase
    {
        void ShowTips();
        Task ButtonContainerToStartAsync();
    }
}
