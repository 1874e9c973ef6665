/*
 * Popup with show and hide states on popup_states. It is closed by its btn_ok button, not by the
 * back button.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem;
using ContentSystem.Scenes;
using BB.Controllers;
using Event = Monosyne.Events.Event;
using BB.Features.Utils.Showing.Views;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.SaveUpGame.Common.Resources.Views.Popups
{
    internal class SaveUpAnimPopupView : PopupViewBase<Unit>, ISaveUpAnimPopupView
    {
        private readonly IControlComponentHolder _popupStates;

        public SaveUpAnimPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");

            IgnoreBackButton();
            
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_ok"));
        }


        public Task HideAsync()
        {
            // Only plays the hide state; nothing in this method closes the popup.
            return _popupStates.ToStateSafeAsync("hide");
        }

        protected override void OnShowing()
        {
            base.OnShowing();
            // Runs after the base showing logic, so the show state is entered each time the popup
            // starts showing.
            _popupStates.ToState("show");
        }
    }
}
