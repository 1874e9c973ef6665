/*
 * Scene view for a single flag. The attribute names the flags folder and a file pattern with a
 * %flagid% placeholder, marked for runtime composition.
 */
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.Passport.Elements.Flags
{
    [SceneResource("builtin/features/inventory/inventory_flags", "%flagid%.object", IsRuntimeComposition = true)]
    public class FlagView : UiControl, IFlagView
    {
        public FlagView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }
    }
}
