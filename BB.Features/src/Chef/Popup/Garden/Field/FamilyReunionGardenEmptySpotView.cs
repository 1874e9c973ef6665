/*
 * Empty garden spot view that also wires the button with id "btn_v" in its root node to the
 * inherited DoClick handler.
 */
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Garden.Field
{
    internal class FamilyReunionGardenEmptySpotView : ChefGardenEmptySpotView
    {
        public FamilyReunionGardenEmptySpotView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_v").Clicked += DoClick;
        }
    }
}
