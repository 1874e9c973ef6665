/*
 * Map label for a ticket. It adds only its placeholder name to UiControl, and its component
 * initialization does no work beyond the base class's.
 */
using BB.Assets;
using BB.Features.Views;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;


namespace BB.App.Map.Views.Labels
{
    [ SceneResource("builtin/hud/map", "ticket.object") ]
    public class TicketView : UiControl, 
                              ITicketView

    {
        public TicketView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }


        /// <summary>
        /// This name is fixed; unlike the other labels, no state or text is set on this view.
        /// </summary>
        public new string Placeholder => "ticket_placeholder";


        // Common functions.
        protected override void InitializeComponents()
        {
            // No nodes are looked up here, so nothing beyond the base initialization takes place.
            base.InitializeComponents();
        }
        
    }
    
}
