/*
 * Hosts a row of grand reward views inside the line_layout linear layout group. It exposes that
 * group as its own layout element so that a parent layout can size it. SetRewards adds each reward
 * to the group and keeps the list, so disposal can remove the same views.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using System.Collections.Generic;
using System.Linq;
using Monosyne.Layouts;

namespace BB.Features.MapMilestones.Views
{
    public class MapMilestoneGrandPrizeLineView : UiControl,
        IMapMilestoneGrandPrizeLineView, ILayoutElementHolder
    {
        private readonly LinearLayoutGroupNode _lineLayout;

        private IReadOnlyList<IMapMilestoneGrandRewardView> _rewardViews;

        public MapMilestoneGrandPrizeLineView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _lineLayout = rootNode.FindByIdAndVerify<LinearLayoutGroupNode>("line_layout");
        }

        public ILayoutElement LayoutElementInterface => _lineLayout.LinearLayoutGroup;

        public void SetRewards(IEnumerable<IMapMilestoneGrandRewardView> rewardViews)
        {
            // ToList takes a snapshot, so OnDispose removes exactly the views that were added even
            // if the source sequence would later yield different items.
            _rewardViews = rewardViews.ToList();
            _rewardViews.ForEach(x => _lineLayout.AddLayoutElement(x));
        }

        protected override void OnDispose()
        {
            _rewardViews?.ForEach(p => _lineLayout.RemoveLayoutElement(p));
            base.OnDispose();
        }
    }
}
