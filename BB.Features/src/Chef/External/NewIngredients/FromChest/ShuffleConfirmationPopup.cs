/*
 * A confirmation popup that yields a bool: the confirm button closes it with true, and the close
 * button or back press close it with false. SetData writes the remaining shuffle count and picks a
 * text state. ShowAsync and HideAsync play the popup's show and hide states.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils;
using BB.Features.Utils.Showing.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.External.NewIngredients.FromChest
{
    internal class ShuffleConfirmationPopup : Popup<bool>, IShuffleConfirmationPopup
    {
        private readonly AbstractTextRendererNode _shuffleAmountText;
        private readonly IControlComponentHolder _shuffleTextStates;
        private readonly IControlComponentHolder _popupStates;

        public ShuffleConfirmationPopup(ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
        {
            _shuffleAmountText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("shuffle_num");
            _shuffleTextStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("shuffles_text");
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");

            var confirmButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn");
            // The second argument is the value the popup closes with when that button is pressed.
            HandleCloseButton(confirmButton, true);
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn"), false);
            // Enter acts as the confirm button only when the keyboard settings enable it.
            confirmButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        public void SetData(ChefIngredientShufflesModel shufflesModel)
        {
            _shuffleAmountText.SetText(shufflesModel.LeftAmount.ToString());
            // "any" is chosen when no shuffles have been used yet, and "all" otherwise. For
            // example, 5 of 5 left gives "any", and 2 of 5 gives "all".
            _shuffleTextStates.ToState(shufflesModel.LeftAmount == shufflesModel.TotalAmount ? "any" : "all");
        }

        public Task ShowAsync() => _popupStates.ToStateAsync("show");

        public Task HideAsync() => _popupStates.ToStateAsync("hide");

        protected override CancelResult OnBackButton()
        {
            // A back press closes the popup with false, the same as the close button.
            DoClose(false);
            return CancelResult.Canceled;
        }
    }
}
