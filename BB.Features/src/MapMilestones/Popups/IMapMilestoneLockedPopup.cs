/*
 * Unit-result popup for a locked milestone: it takes a write-only title and city title path,
 * exposes a stars progress component and receives grand prize line views.
 */
using BB.Assets;
using BB.Features.MapMilestones.Views;
using Monosyne;
using System.Collections.Generic;

namespace BB.Features.MapMilestones.Popups
{
    public interface IMapMilestoneLockedPopup : IContentViewWithResult<Unit>
    {
        string Title { set; }
        string CityTitlePath { set; }
        ICityStarsProgressViewComponent CityStarsProgressViewComponent { get; }

        void SetRewards(IReadOnlyList<IMapMilestoneGrandPrizeLineView> rewardLineViews);
    }
}
