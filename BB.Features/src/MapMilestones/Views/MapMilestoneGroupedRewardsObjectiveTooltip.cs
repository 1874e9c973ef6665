/*
 * A tooltip that lists the rewards of a grouped objective inside the baloon_layout_content layout
 * under bundle_expanded. It tracks every reward view it adds, so ClearRewardViews can remove
 * exactly those views from the layout before emptying the list. This lets the tooltip be refilled,
 * and disposal clears it the same way.
 */
using BB.Assets;
using BB.UI;
using BB.UI.Controls;
using BB.MonosyneExt;
using System.Collections.Generic;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.Features.MapMilestones.Views
{
    internal class MapMilestoneGroupedRewardsObjectiveTooltip : OneWayTooltip, IMapMilestoneGroupedRewardsObjectiveTooltip
    {
        private readonly LinearLayoutGroupNode _baloonLayoutContent;
        private readonly List<IMapMilestoneRewardView> _rewardViews;

        public MapMilestoneGroupedRewardsObjectiveTooltip(ContainerNode rootNode,
            IHierarchicContentManager contentManager, InputManager inputManager) : base(rootNode, contentManager,
            inputManager)
        {
            var bundleExpanded = rootNode.FindByIdAndVerify<ControlNode>("bundle_expanded");
            _baloonLayoutContent = bundleExpanded.FindById<LinearLayoutGroupNode>("baloon_layout_content");
            _rewardViews = new List<IMapMilestoneRewardView>();
        }

        public void AddRewardView(IMapMilestoneRewardView rewardView)
        {
            _rewardViews.Add(rewardView);
            _baloonLayoutContent.AddLayoutElement(rewardView);
        }

        public void ClearRewardViews()
        {
            // Removal happens before Clear, so each view leaves the layout while it is still
            // referenced.
            foreach (var rewardView in _rewardViews)
            {
                _baloonLayoutContent.RemoveLayoutElement(rewardView);
            }

            _rewardViews.Clear();
        }

        protected override void OnDispose()
        {
            ClearRewardViews();
            base.OnDispose();
        }

        /// <summary>
        /// Reports the root node's bounding rectangle as the tooltip's bounds.
        /// </summary>
        protected override Rectangle GetBoundingRect() => _rootNode.BoundingRect;
    }
}
