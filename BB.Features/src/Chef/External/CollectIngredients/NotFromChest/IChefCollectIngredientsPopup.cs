/*
 * Plain collect popup built on the shared base: Setup takes its popup model and ShowAsync displays
 * it.
 */
using System.Threading.Tasks;
using BB.Features.Chef.External.CollectIngredients.Common;

namespace BB.Features.Chef.External.CollectIngredients.NotFromChest
{
    internal interface IChefCollectIngredientsPopup : IChefCollectIngredientsPopupBase
    {
        void Setup(ChefCollectIngredientsPopupModel popupModel);
        Task ShowAsync();
    }
}
