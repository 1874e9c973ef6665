/*
 * Wraps a popup scene whose show and hide are transitions of the "popup_states" state holder,
 * returned as awaitable tasks. The back button is ignored, and the "btn_collect" button is handed
 * to the base class as the close button.
 */
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using System.Threading.Tasks;
using BB.Features.Utils.Showing.Views;

namespace BB.Features.PickCrab.Game.Resources.Popups
{
    class PickCrabBalloonsActivatedPopupView : ShareablePopupView, IPickCrabBalloonsActivatedPopupView
    {
        private readonly IControlComponentHolder _popupStates;

        public PickCrabBalloonsActivatedPopupView ( ContainerNode rootNode, IHierarchicContentManager contentManager ) : base ( rootNode, contentManager )
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder> ( "popup_states" );

            // With the back button ignored, the collect button is the only close path set up in
            // this view.
            IgnoreBackButton ( );

            HandleCloseButton ( rootNode.FindByIdAndVerify<Monosyne.Scene.V3.Widgets.AbstractButtonNode> ( "btn_collect" ) );
        }

        public Task ShowAsync ( )
        {
            return _popupStates.ToStateAsync ( "show" );
        }
        public Task HideAsync ( )
        {
            return _popupStates.ToStateAsync ( "hide" );
        }
    }
}
