/*
 * Shows the win transition popup, which resolves with Unit.Nothing when "next_btn" closes it.
 * HandleCloseButton wires the click, and the Enter key also triggers the button when the keyboard
 * settings enable it.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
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
    internal class ObstacleTrailMinigameWinTransitionPopup : Popup<Unit>, IObstacleTrailMinigameWinTransitionPopup
    {
        private readonly IControlComponentHolder _popupStates;

        public ObstacleTrailMinigameWinTransitionPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("win_transition_popup");

            var closeBtn = rootNode.FindByIdAndVerify<AbstractButtonNode>("next_btn");
            HandleCloseButton(closeBtn, Unit.Nothing);
            closeBtn.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        public Task HideAsync() => _popupStates.ToStateAsync("hide");
        
        /// <summary>
        /// Runs the base showing logic first, then switches the "win_transition_popup" holder to
        /// "show" without waiting. HideAsync, by contrast, returns the task for the "hide" state.
        /// </summary>
        protected override void OnShowing()
        {
            base.OnShowing();
            _popupStates.ToState("show");
        }
    }
}
