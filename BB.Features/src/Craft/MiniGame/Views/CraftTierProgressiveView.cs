/*
 * Pairs one tier view with a progress bar for a row inside the round-progress view. Setup attaches
 * the tier view under "progression_ph", stores it with its tier number and sets the bar.
 * SetupProgress updates only the bar, so callers can refresh progress later without re-attaching
 * the tier.
 */
using BB.Assets;
using BB.Features.Craft.MiniGame;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Craft.MiniGame.Views
{
    internal class CraftTierProgressiveView : UiControl, ICraftTierProgressiveView
    {
        /// <summary>
        /// Set only through Setup; it is zero until then.
        /// </summary>
        public int TierNumber { get; private set; }
        
        public ICraftTierView Tier { get; private set; }
        
        private readonly ContainerNode _tierPlaceholder;
        private readonly ProgressBarNode _progressBar;
        
        public CraftTierProgressiveView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _tierPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("progression_ph");
            _progressBar = rootNode.FindByIdAndVerify<ProgressBarNode>("progression");
        }

        public void Setup(ICraftTierView tierView, int tierNumber, float progress)
        {
            Tier = tierView;
            _tierPlaceholder.AddChild(tierView);
            
            TierNumber = tierNumber;
            SetupProgress(progress);
        }
        
        public void SetupProgress(float progress)
        {
            _progressBar.Numeric.Value = progress;
        }
    }
}
