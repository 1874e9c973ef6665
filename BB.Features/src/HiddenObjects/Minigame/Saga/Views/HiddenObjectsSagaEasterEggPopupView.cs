/*
 * Easter-egg popup with no close button. It closes with Unit.Nothing when its "popup_states" node
 * raises a "hideRequested" event, and the back button is ignored. Each show sets the "show" state.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.HiddenObjects.Minigame.Saga.Views
{
    internal class HiddenObjectsSagaEasterEggPopupView : PopupViewBase<Unit>,
                                                         IHiddenObjectsSagaEasterEggPopupView
    {
        /// <summary>
        /// Held as a ControlNode rather than an IControlComponentHolder because the constructor
        /// needs AddEventHandler.
        /// </summary>
        private readonly ControlNode _popupStates;

        public HiddenObjectsSagaEasterEggPopupView(ContainerNode rootNode,
                                                   IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _popupStates =
                _rootNode.FindByIdAndVerify<ControlNode>("popup_states");

            // The event argument is discarded; every "hideRequested" event calls DoClose.
            _popupStates.AddEventHandler("hideRequested", _ => DoClose(Unit.Nothing));

            IgnoreBackButton();
        }

        protected override void OnShowed()
        {
            _popupStates.ToState("show");
            base.OnShowed();
        }
    }
}
