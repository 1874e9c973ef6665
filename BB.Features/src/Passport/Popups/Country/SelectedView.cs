/*
 * Marker view loaded from the inventory flags scene resource. It declares no nodes of its own, so
 * component setup is left entirely to UiControl.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.Passport.Popups.Country
{
    [SceneResource("builtin/features/inventory/inventory_flags", "selected.object")]
    public class SelectedView : UiControl, ISelectedView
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
