/*
 * Binds the shared slot sounds scene to a view; it adds no members, so all behavior comes from
 * SlotViewBase.
 */
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Slots.Common.Views.Sounds
{
    [SceneResource("builtin/slots/sounds", "scene.object")]
    public class SharedSoundsView: SlotViewBase, ISharedSoundsView
    {
        public SharedSoundsView(ContainerNode root, IHierarchicContentManager contentManager) : base(root, contentManager)
        {
        }
    }
}
