/*
 * Rewards table controller that takes its rewards from the current level of the current tier of
 * its city. After the base builds the view, it adjusts the text sizes in the table.
 */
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
        public RewardsController(IRewardsTableViewFactory rewardsViewFactory, Func<int, GameSession, ICityFacade> cityFacadeFactory, GameSession gameSession, RewardsControllerParameters parameters)
        : base(rewardsViewFactory, cityFacadeFactory, gameSession, parameters)
        {
        }

        // The level is read on each use, so views rebuilt after a level change show the current
        // level.
        protected override CityLevelInfo LevelInfo => CityFacade.TiersInfo.GetCurrentTier().GetCurrentCityLevel();

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Runs after the base call because the view exists only then; every non-empty text
            // node under the table content goes to FontSizeBalancer.ToLower in one call, and empty
            // labels are left out.
            FontSizeBalancer.ToLower(RewardsTableView.Content.Children.SelectMany(child => child.FindByType<Monosyne.Scene.V3.TextRendererNode>()).Where(node => node.TextRenderer.Text.Length > 0).ToArray());
        }
    } 
}
