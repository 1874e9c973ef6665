/*
 * Popup with no close button and the back button ignored. It closes itself, with no result value,
 * when popup_states raises the hideRequested event.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Event = Monosyne.Events.Event;

namespace BB.Features.SaveUpGame.Common.Resources.Views.Popups
{
    internal class SaveUpAutoHidablePopupView : PopupViewBase<Unit>, ISaveUpAutoHidablePopupView
    {
        private readonly ControlNode _popupStates;

        public SaveUpAutoHidablePopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<ControlNode>("popup_states");
            // Closing depends entirely on the scene raising this event; if the event never fires,
            // the popup stays open.
            _popupStates.AddEventHandler("hideRequested", (Event _) => DoClose(Unit.Nothing));

            IgnoreBackButton();
        }
        
        public Task HideAsync()
        {
            // Awaits the move to the hide state, which is separate from the hideRequested close.
            return _popupStates.ToStateAsync("hide");
        }

        protected override void OnShowing()
        {
            base.OnShowing();
            _popupStates.ToState("show");
        }
    }
}
