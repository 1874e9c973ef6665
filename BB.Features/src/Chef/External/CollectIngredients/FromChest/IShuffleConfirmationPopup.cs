/*
 * Cancellable popup with a bool result that can be shown and hidden, and receives its shuffles
 * model through SetData.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils.Showing.Views;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal interface IShuffleConfirmationPopup : IContentViewWithResult<bool>, ICancallable, IShowablePopup, IHidablePopup
    {
        void SetData(ChefIngredientShufflesModel shufflesModel);
    }
}
