/*
 * Popup with no result that plays its "show" state when it appears and, when the close button is
 * clicked, waits for the "hide" state before closing with Unit.Nothing.
 */
using BB.Assets;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using static BB.MonosyneExt.NodeExtensions;
using static BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.Chef.Popup.Garden.UnavailablePopup
{
    internal class ChefGardenUnavailablePopup : Popup<Unit>, IChefGardenUnavailablePopup
    {
        private readonly IControlComponentHolder _states;
        
        public ChefGardenUnavailablePopup(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            // "popup_states" holds the show and hide states used by both OnShowing and
            // OnCloseClicked.
            _states = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup_states");
            rootNode.FindByIdAndVerify<Monosyne.Scene.V3.Widgets.AbstractButtonNode>("close_btn").Clicked += OnCloseClicked;
        }
        
        protected override void OnShowing()
        {
            base.OnShowing();
            _states.ToState("show");
        }
        
        private async void OnCloseClicked()
        {
            // Awaiting the hide transition before DoClose lets the hide animation finish before
            // the popup closes.
            await _states.ToStateAsync("hide");
            DoClose(Unit.Nothing);
        }
    }
}
