using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;

namespace BB.Features.GradualUnlock.FeaturedDocks.Views
{
    /// <summary>
    /// Tooltip announcing that the bonus or seasonal tab has unlocked. One instance serves both by
    /// switching its text state before showing. It is attached to a placeholder only when it has no
    /// parent yet. A display-mode behavior drives its "scale_pbar" progress bar.
    /// </summary>
    public class TabUnlockedTooltip : OneWayTooltip, ITabUnlockedTooltip
    {
        private readonly IControlComponentHolder _tooltipText;

        public TabUnlockedTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager,
            InputManager inputManager) : base(rootNode, contentManager, inputManager)
        {
            _tooltipText = rootNode.FindByIdAndVerify<IControlComponentHolder>("text_states");

            // Pairs the two arrays point by point for the "scale_pbar" node and is applied when
            // the display mode changes.
            var positionHelper = new ProgressBarValueFromScaleBehavior(new[] {0f, 1f}, new[] {1.33333337f, 1.7786666f},
                "scale_pbar");
            var disposable = rootNode.AddDisplayModeChangedBehavior(positionHelper);
            // The root node takes ownership of the behavior's disposable, so it is released with
            // the node.
            rootNode.AddOwnership(disposable);

            HideOnTouchSettings = TooltipTouchType.BackgroundAndOut;
        }

        public void ShowBonusRooms(ContainerNode placeholder)
        {
            // The text state is set before TryShow, so an already visible tooltip still switches
            // its text.
            _tooltipText.ToState("bonus");
            TryShow(placeholder);
        }

        public void ShowSeasonalRooms(ContainerNode placeholder)
        {
            _tooltipText.ToState("seasonal");
            TryShow(placeholder);
        }

        protected override Rectangle GetBoundingRect()
        {
            return Rectangle.Empty;
        }

        private void TryShow(ContainerNode placeholder)
        {
            // Skips Show when the content already has a parent, so switching tabs swaps the text
            // without showing it again.
            if (!Content.HasParent())
            {
                Show(placeholder);
            }
        }
    }
}
