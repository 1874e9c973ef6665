/*
 * A UI control view over a scene node and a content manager that adds nothing to its base control.
 */
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Inventory.CityTitle.Views
{
    public class CityTitleView : UiControl, ICityTitleView
    {
        public CityTitleView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }
    }
}
