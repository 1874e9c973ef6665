/*
 * Cancellable popup with a Unit result, set up with its content view and the ingredient view
 * model.
 */
using BB.Assets;
using BB.Controllers;
using Monosyne;

namespace BB.Features.Chef.External.Bsn.IngredientInfoPopup
{
    internal interface IChefNfcIngredientInfoPopup : IContentViewWithResult<Unit>, ICancallable
    {
        void Setup(IChefNfcIngredientInfoContentView contentView, ChefIngredientPopupViewModel ingredient);
    }
}
