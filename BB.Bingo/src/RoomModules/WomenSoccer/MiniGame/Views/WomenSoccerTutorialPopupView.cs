/*
 * Tutorial popup that closes with Unit.Nothing when its "btn_set" button is pressed, and Enter
 * triggers that button if the keyboard settings allow. Showing runs the base logic and then
 * switches the "popup" state holder to "show". No hide state is set here.
 */
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    internal class WomenSoccerTutorialPopupView : Popup<Unit>, IWomenSoccerTutorialPopupView
    {
        private readonly IControlComponentHolder _popupStates;

        public WomenSoccerTutorialPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings)
            : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");

            // The close button id is "btn_set", not the "btn_continue" used by the other popups.
            AbstractButtonNode closeButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_set");
            HandleCloseButton(closeButton, Unit.Nothing);
            closeButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        protected override void OnShowing()
        {
            base.OnShowing();
            _popupStates.ToState("show");
        }
    }
}
