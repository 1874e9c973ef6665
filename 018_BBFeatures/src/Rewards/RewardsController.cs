using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Utils;
using System;
using System.Linq;
using BB.Features.City;

namespace BB.Features.Rewards
{
    public class RewardsController : RewardsControllerBase
    {
        private readonly CityLevelInfo _levelInfo;

        public RewardsController(IRewardsTableViewFactory rewardsViewFactory, Func<int, GameSession, ICityFacade> cityFacadeFactory, GameSession gameSession, RewardsControllerParameters parameters)
        : base(rewardsViewFactory, cityFacadeFactory, gameSession, parameters)
        {
            var cityFacade = cityFacadeFactory(parameters.CityId, gameSession);
            // The level is read once, at construction. Views rebuilt after a level change read
            // this same cached level.
            _levelInfo = cityFacade.TiersInfo.GetCurrentTier().GetCurrentCityLevel();
        }

        protected override CityLevelInfo LevelInfo => _levelInfo;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Runs after the base class has built the view, so every reward label exists. Only
            // non-empty labels are passed to the balancer. Views rebuilt on a level change do not
            // go through this step.
            FontSizeBalancer.ToLower(RewardsTableView.Content.Children.SelectMany(child => child.FindByType<Monosyne.Scene.V3.TextRendererNode>()).Where(node => node.TextRenderer.Text.Length > 0).ToArray());
        }
    } 
}
