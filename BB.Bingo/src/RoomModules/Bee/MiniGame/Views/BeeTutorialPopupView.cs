/*
 * Tutorial popup whose OK button closes it with Unit.Nothing, also bound to Enter when the
 * keyboard settings allow it. Each time the popup is shown, the base showing logic runs first and
 * then the "tutorial_popup" holder switches to "show".
 */
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Content;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Views
{
    internal class BeeTutorialPopupView : Popup<Unit>, IBeeTutorialPopupView
    {
        private readonly IControlComponentHolder _popupStates;

        public BeeTutorialPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager,  IPopupKeyboardSettings keyboardSettings)
            : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindById<IControlComponentHolder>("tutorial_popup");

            var okButton = _rootNode.FindById<AbstractButtonNode>("ok_btn");
            HandleCloseButton(okButton, Unit.Nothing);
            okButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        protected override void OnShowing()
        {
            base.OnShowing();

            _popupStates.ToState("show");
        }
    }
}
