/*
 * A popup that returns no value, with its show and hide animation driven by the "tutorial_popup"
 * state holder. The OK button closes it with Unit.Nothing.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal class ObstacleTrailTutorialPopupView : Popup<Unit>, IObstacleTrailTutorialPopupView
    {
        private readonly IControlComponentHolder _popupStates;

        public ObstacleTrailTutorialPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings) :
            base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tutorial_popup");
            var okButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("ok_btn");
            HandleCloseButton(okButton, Unit.Nothing);
            // The Enter key is wired to the OK button depending on the keyboard settings, so Enter
            // can close the popup too.
            okButton.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        /// <summary>
        /// Callers can await this task until the hide state change completes.
        /// </summary>
        public Task HideAsync() => _popupStates.ToStateAsync("hide");

        protected override void OnShowing()
        {
            // The base showing logic runs first, then the "show" state is set without waiting.
            base.OnShowing();
            _popupStates.ToState("show");
        }
    }
}
