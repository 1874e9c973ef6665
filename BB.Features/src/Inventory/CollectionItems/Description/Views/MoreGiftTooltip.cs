/*
 * Tooltip for the "more gift" hint, which the popup shows anchored on its banner placeholder. Its
 * bounds are taken from the whole loaded content rectangle.
 */
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Inventory.CollectionItems.Description.Views
{
    public class MoreGiftTooltip : OneWayTooltip
    {
        public MoreGiftTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager)
            : base(rootNode, contentManager, inputManager)
        {
        }

        protected override Rectangle GetBoundingRect()
        {
            return Content.BoundingRect;
        }
    }
}
