/*
 * Ask-for-ingredient tutorial popup whose Setup flag says whether only gift sending is supported.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils.Showing.Views;
using Monosyne;

namespace BB.Features.Chef.Popup.Tutorial
{
    internal interface IIngredientPopupAskForIngredientTutorialStepView
        : IContentViewWithResult<Unit>, ICancallable, IShowablePopup, IHidablePopup
    {
        void Setup(bool supportSendingGiftsExclusively);
    }
}
