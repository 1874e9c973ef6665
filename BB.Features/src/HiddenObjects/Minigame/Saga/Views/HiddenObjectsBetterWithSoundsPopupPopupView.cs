/*
 * Popup asking the player to turn sound on, with two buttons that each close it. The "later"
 * button closes through the plain HandleCloseButton overload, while the sound button also passes
 * true, which matches the bool result type of PopupViewBase<bool>. The back button is ignored, and
 * the "show" state plays each time the popup is shown.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.HiddenObjects.Minigame.Saga.Views
{
    internal class HiddenObjectsBetterWithSoundsPopupPopupView : PopupViewBase<bool>,
                                                                 IHiddenObjectsBetterWithSoundsPopupView
    {
        private readonly IControlComponentHolder _popupStates;

        public HiddenObjectsBetterWithSoundsPopupPopupView(ContainerNode rootNode,
                                                           IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _popupStates =
                _rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");

            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_later"));
            // Unlike btn_later above, this registration supplies the value true.
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_turn_sound"), true);
            IgnoreBackButton();
        }

        protected override void OnShowed()
        {
            // The "show" state is entered before base.OnShowed runs.
            _popupStates.ToState("show");
            base.OnShowed();
        }
    }
}
