/*
 * Looks up two placeholder nodes by id in the given dock root, once at construction: the anchor
 * for the unlocked-tab tooltip and the locked bonus-tab button.
 */
using JetBrains.Annotations;
using Monosyne.Scene.V3;
using BB.MonosyneExt;

namespace BB.Features.GradualUnlock.FeaturedDocks.Views
{
    [UsedImplicitly]
    internal class ExpandedFeaturedDockComponent : IExpandedFeaturedDockComponent
    {
        public ExpandedFeaturedDockComponent(ContainerNode rootNode)
        {
            UnlockedTabTooltipPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("tooltip_placeholder");
            LockedBonusTabTooltipPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("button_bonus");
        }

        public ContainerNode UnlockedTabTooltipPlaceholder { get; }

        public ContainerNode LockedBonusTabTooltipPlaceholder { get; }
    }
}
