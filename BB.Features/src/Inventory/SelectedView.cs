/*
 * Binds the selected.object scene from the inventory flags resource as a plain UI control, adding
 * no nodes or behavior beyond the base class.
 */
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;
using BB.Assets;

namespace BB.Features.Inventory
{
    [SceneResource("builtin/features/inventory/inventory_flags", "selected.object")]
    public class SelectedView : UiControl
    {
        public SelectedView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();
        }
    }
}
