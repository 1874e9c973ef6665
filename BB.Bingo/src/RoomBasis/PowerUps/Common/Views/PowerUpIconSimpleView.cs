/*
 * Bare UiControl built over a root scene node and content manager, exposing IPowerUpIconSimpleView
 * with nothing added beyond the base.
 */
using BB.Assets;
using BB.Features.PowerUps.Views;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PowerUps.Common.Views
{
    public class PowerUpIconSimpleView : UiControl, IPowerUpIconSimpleView
    {
        public PowerUpIconSimpleView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
        }
    }
}
