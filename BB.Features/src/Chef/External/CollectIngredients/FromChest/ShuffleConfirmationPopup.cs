/*
 * A confirmation popup whose bool result reports the choice: the accept button closes it with
 * true, while the close button and the back button close it with false. SetData puts the remaining
 * shuffle count in the text node and picks a text variant. It chooses "any" when the remaining
 * count equals the total and "all" otherwise. ShowAsync and HideAsync only move the popup states
 * to "show" or "hide".
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils;
using BB.Features.Utils.Showing.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using JetBrains.Annotations;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Threading.Tasks;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal class ShuffleConfirmationPopup : Popup<bool>, IShuffleConfirmationPopup, IShowablePopup, IHidablePopup
    {
        private readonly AbstractTextRendererNode _shuffleAmountText;
        private readonly IControlComponentHolder _shuffleTextStates;
        private readonly IControlComponentHolder _popupStates;

        public ShuffleConfirmationPopup([NotNull] ContainerNode rootNode,
            [NotNull] IHierarchicContentManager contentManager,
            [NotNull] IPopupKeyboardSettings keyboardSettings)
            : base(rootNode, contentManager)
        {
            _shuffleAmountText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("shuffle_num");
            _shuffleTextStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("shuffles_text");
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");

            var acceptButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn");
            HandleCloseButton(acceptButton, true);
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn"), false);
            // The Enter key is bound only to the accept button, and only when the keyboard
            // settings ask for it.
            acceptButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        public void SetData(ChefIngredientShufflesModel shufflesModel)
        {
            _shuffleAmountText.SetText(shufflesModel.LeftAmount.ToString());
            // With 3 left of 3 the state is "any", while with 1 left of 3 it is "all".
            _shuffleTextStates.ToState(shufflesModel.LeftAmount == shufflesModel.TotalAmount ? "any" : "all");
        }

        public Task ShowAsync()
        {
            return _popupStates.ToStateAsync("show");
        }

        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }

        protected override CancelResult OnBackButton()
        {
            DoClose(false);
            // Reports the back press as handled after closing with false, the same result as the
            // close button.
            return CancelResult.Canceled;
        }
    }
}
