/*
 * Builds a city's stars header view. It resolves a city facade by id, reads the stars progress
 * info, and creates the header through the UI factory. It then adds one star indicator per
 * milestone in the city's stars progress, setting each indicator's state after it is attached.
 */
using System;
using BB.Assets;
using BB.Features.City;
using BB.Features.Stars.Models;
using BB.Features.Stars.Views;
using PackageAttributes;

namespace BB.Features.Stars
{
    public class StarsHeaderViewFactory : IStarsHeaderViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly Func<int, ICityFacade> _cityFacadeFactory;

        public StarsHeaderViewFactory(IUiFactory uiFactory, Func<int, ICityFacade> cityFacadeFactory)
        {
            _uiFactory         = uiFactory;
            _cityFacadeFactory = cityFacadeFactory;
        }

        public IStarsHeaderView Create(int cityId)
        {
            var cityFacade = _cityFacadeFactory(cityId);
            var info       = cityFacade.GetStarsProgressInfo();
            var header     = _uiFactory.Create<IStarsHeaderView>();

            // The indicator count comes from the city's milestone list, while each indicator's
            // state comes from the progress info.
            var milestonesCount = cityFacade.City.StarsProgress.Milestones.Length;

            PopulateMilestones(header, milestonesCount, info);

            return header;
        }

        private void PopulateMilestones(IStarsHeaderView headerView, int milestonesCount, StarsProgressInfo info)
        {
            // Indicators are numbered from 1. With Stars 2, three milestones and UnlockMilestone
            // 3, they come out Complete, Complete, Unlock; without an unlock milestone the third
            // is Incomplete.
            for (int i = 1; i <= milestonesCount; i++)
            {
                var starIndicator = _uiFactory.Create<IStarIndicatorView>();

                headerView.AddIndicator(starIndicator, i);

                // Complete is checked first, so a milestone already reached never shows as Unlock.
                if (info.Stars >= i)
                    starIndicator.Type = StarMilestoneType.Complete;
                else if (info.HasUnlockMilestone && i == info.UnlockMilestone)
                    starIndicator.Type = StarMilestoneType.Unlock;
                else
                    starIndicator.Type = StarMilestoneType.Incomplete;
            }
        }
    }
}
