/*
 * Popup that shows a refunded amount and closes with Unit.Nothing from either the claim or the
 * close button. SetAmount formats the number with ToCommaSeparatedString. HideAsync plays the
 * "hide" state and completes when it ends; closing is done separately through the buttons. The
 * "show" state plays on each show.
 */
using BB.Assets;
using BB.Features.Utils.Showing.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Threading.Tasks;

namespace BB.Features.HiddenObjects.Minigame.Saga.Views
{
    internal class HiddenObjectsRefundPopupView : PopupViewBase<Unit>,
                                                  IHiddenObjectsRefundPopupView
    {
        private readonly IControlComponentHolder _popupStates;
        private readonly AbstractTextRendererNode _amountTextNode;

        public HiddenObjectsRefundPopupView(ContainerNode rootNode,
                                            IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _popupStates =
                _rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");

            _amountTextNode =
                _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_refund");

            // Both buttons close the popup with the same value, so the result cannot tell them
            // apart.
            HandleCloseButton(_rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_claim"), Unit.Nothing);
            HandleCloseButton(_rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_close"), Unit.Nothing);
        }

        public void SetAmount(int value)
        {
            _amountTextNode.SetText(value.ToCommaSeparatedString());
        }

        /// <summary>
        /// Plays the hide animation only; it does not close the popup.
        /// </summary>
        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }

        protected override void OnShowed()
        {
            _popupStates.ToState("show");
            base.OnShowed();
        }
    }
}
