/*
 * One round entry on the progress map: it places a milestone view in its placeholder and sets its
 * progress bar to the round's offset along the map.
 */
using BB.Assets;
using BB.Features.Craft.Common.Models;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Craft.MiniGame.ProgressMap.Views
{
    internal class CraftProgressMapView : UiControl, ICraftProgressMapView
    {
        private readonly ContainerNode _progressPlaceholder;
        private readonly ProgressBarNode _progressBar;

        public CraftProgressMapView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
            _progressPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("progression_ph");
            _progressBar = rootNode.FindByIdAndVerify<ProgressBarNode>("progression");
        }

        public ICraftMilestoneView MilestoneView { get; private set; }

        /// <summary>
        /// Meant to be called once per view; each call adds the milestone as another child of the
        /// placeholder and replaces the MilestoneView reference. The bar gets RoundProgressOffset,
        /// so round 2 of 3 shows 0.5.
        /// </summary>
        public void Setup(ICraftMilestoneView milestoneView, CraftMapRoundModel mapRoundModel)
        {
            MilestoneView = milestoneView;
            _progressPlaceholder.AddChild(milestoneView);
            _progressBar.Numeric.Value = mapRoundModel.RoundProgressOffset;
        }
    }
}
