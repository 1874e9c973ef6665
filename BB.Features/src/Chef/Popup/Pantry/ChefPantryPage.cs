/*
 * Pantry page view that adds nothing to ChefPageBase beyond implementing IChefPantryPage over the
 * given root node and content manager.
 */
using BB.Features.Chef.Popup.Common;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Pantry
{
    internal class ChefPantryPage : ChefPageBase, IChefPantryPage
    {
        public ChefPantryPage(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }
    }
}
