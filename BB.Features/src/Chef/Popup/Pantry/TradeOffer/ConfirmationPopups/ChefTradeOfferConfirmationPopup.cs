/*
 * Yes/no confirmation popup. "btn_yes" closes it with true and "btn_no" with false, and the back
 * button is ignored, so those two buttons decide the result. ShowAsync and HideAsync run the
 * "show" and "hide" states on the "popup_states" holder.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Pantry.TradeOffer.ConfirmationPopups
{
    internal class ChefTradeOfferConfirmationPopup : Popup<bool>, IChefTradeOfferConfirmationPopup
    {
        private readonly IControlComponentHolder _popupStates;

        public ChefTradeOfferConfirmationPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");

            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_yes"), true);
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_no"), false);

            IgnoreBackButton();
        }

        public Task ShowAsync()
        {
            return _popupStates.ToStateAsync("show");
        }

        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }
    }
}
