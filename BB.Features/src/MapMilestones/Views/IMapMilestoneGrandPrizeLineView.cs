/*
 * Layout-holding content view that owns disposables and receives a sequence of grand reward views
 * to display.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Layouts;
using System.Collections.Generic;

namespace BB.Features.MapMilestones.Views
{
    public interface IMapMilestoneGrandPrizeLineView : IContentView, IDisposableOwner, ILayoutElementHolder
    {
        void SetRewards(IEnumerable<IMapMilestoneGrandRewardView> rewardViews);
    }
}
