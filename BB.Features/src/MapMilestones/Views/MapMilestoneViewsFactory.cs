/*
 * Builds the map-milestone UI. Two popups are downloaded as remote resources, and all other views
 * are created synchronously by the UI factory from prefab paths given by the resolver. Both popups
 * get a city-stars progress binding that maps three view model types to template views; the info
 * popup is built with stars, and the locked popup without stars but with the title path of the
 * city it unlocks. Reward views take their icon from the reward view factory and their text from
 * the reward type: boosts show a duration, daily credits and coins show a plus-prefixed amount
 * with an optional day count, and other types show the plain amount. Objective views combine
 * reward views, an expand button, objective data and collected state.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.MapMilestones.Models;
using BB.Features.MapMilestones.Popups;
using BB.Features.Models.Rewards;
using BB.Features.Resources.Remote.Models;
using BB.Features.Resources;
using BB.Features.Rewards;
using BB.UI.ModelView;
using BB.Utils;
using Core;

namespace BB.Features.MapMilestones.Views
{

    internal class MapMilestoneViewsFactory : IMapMilestoneViewsFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IMapMilestoneResourcesPathResolver _pathResolver;
        private readonly ICityStarsProgressDataModelFactory _progressDataModelFactory;
        
        public MapMilestoneViewsFactory(IUiFactory uiFactory, 
                                        IRewardViewFactory rewardViewFactory,
                                        ICreateResourceCommand createResourceCommand,
                                        IMapMilestoneResourcesPathResolver pathResolver, 
                                        ICityStarsProgressDataModelFactory progressDataModelFactory)
        {
            _uiFactory = uiFactory;
            _rewardViewFactory = rewardViewFactory;
            _pathResolver = pathResolver;
            _progressDataModelFactory = progressDataModelFactory;
            _createResourceCommand = createResourceCommand;
        }
        
         /// <summary>
        /// Loads resource asynchronoysly and initialize Reward and CityStarsProgress views
        /// </summary>
        public async Task<OperationResult<IMapMilestonePopup>> CreatePopupAsync(MapMilestoneProgressInfo info, CancellationToken token)
        {
            var path = _pathResolver.GetMapMilestoneInfoScreenPopupPath();
            var result = await _createResourceCommand.ExecuteAsync<IMapMilestonePopup>(path, DownloadSettings.Default, token);
            // Binding happens only when a popup was actually produced. The same result is returned
            // either way, so callers must check it themselves.
            if (result.TryGetResult(out var popup, token))
            {
                SetPopupDataBinding(popup.CityStarsProgressViewComponent, info, true);
            }
            
            return result;
        }
        
        /// <summary>
        /// Loads resource asynchronoysly and initialize Reward and CityStarsProgress views
        /// </summary>
        public async Task<OperationResult<IMapMilestoneLockedPopup>> CreateLockedPopupAsync(MapMilestoneProgressInfo info, CancellationToken token)
        {
            var path = _pathResolver.GetMapMilestoneLockedPopupPath();
            var result = await _createResourceCommand.ExecuteAsync<IMapMilestoneLockedPopup>(path, DownloadSettings.Default, token);
            if (result.TryGetResult(out var popup, token))
            {
                SetPopupDataBinding(popup.CityStarsProgressViewComponent, info, false);
                // Only the locked popup gets a city title, resolved from the id of the city that
                // the milestone unlocks.
                popup.CityTitlePath = _pathResolver.GetBingoCityTitlePath(info.CityIdToUnlock);
            }
            
            return result;
        }
        
         /// <summary>
        /// Instantiates new GrandPrizeLine view from ui prefab
        /// </summary>
        public IMapMilestoneGrandPrizeLineView CreateGrandPrizeLineView()
        {
            var path = _pathResolver.GetMapMilestoneGrandPrizeLineViewPath();
            return _uiFactory.Create<IMapMilestoneGrandPrizeLineView>(path, true);
        }
        
        /// <summary>
        /// Instantiates new Reward view from ui prefab
        /// </summary>
        public IMapMilestoneRewardView CreateRewardView(RewardModel reward)
        {
            var path = _pathResolver.GetMapMilestoneRewardViewPath();
            return CreateRewardView<IMapMilestoneRewardView>(path, reward);
        }
        
        /// <summary>
        /// Instantiates new Grand Reward view from ui prefab
        /// </summary>
        public IMapMilestoneGrandRewardView CreateGrandRewardView(RewardModel reward)
        {
            var path = _pathResolver.GetMapMilestoneGrandRewardViewPath();
            return CreateRewardView<IMapMilestoneGrandRewardView>(path, reward);
        }
        
        /// <summary>
        /// Instantiates new GroupedRewardsObjectiveTooltip view from ui prefab
        /// </summary>
        public IMapMilestoneGroupedRewardsObjectiveTooltip CreateGroupedRewardsObjectiveTooltip()
        {
            var path = _pathResolver.GetGroupedRewardsObjectiveTooltipPath();
            return _uiFactory.Create< IMapMilestoneGroupedRewardsObjectiveTooltip>(path, true);
        }
        
        /// <summary>
        /// Instantiates new MapMilestoneDailyBonusPanelView view from ui prefab
        /// </summary>
        public IMapMilestoneDailyBonusPanelView CreateDailyBonusPanelView()
        {
            var path = _pathResolver.GetMapMilestoneDailyBonusPanelViewPath();
            return _uiFactory.Create<IMapMilestoneDailyBonusPanelView>(path, true);
        }
        
        /// <summary>
        /// Instantiates new MapMilestoneObjectiveView view from ui prefab
        /// </summary>
        public IMapMilestoneObjectiveView CreateObjectiveView(MapMilestoneObjectiveViewModel objectiveViewModel)
        {
            var path = _pathResolver.GetMapMilestoneObjectiveViewPath();
            var view = _uiFactory.Create<IMapMilestoneObjectiveView>(path, true);
            // Each reward gets its own view tagged with the reward model's Id. The views are added
            // in the order of the Rewards list.
            foreach (var reward in objectiveViewModel.Rewards)
            {
                var rewardView = CreateRewardView(reward);
                rewardView.RewardId = reward.Id;
                view.AddReward(rewardView);
            }

            // The expand button is shown only when the objective has grouped rewards; nothing
            // hides it otherwise.
            if (objectiveViewModel.HasGroupedRewards)
            {
                view.ShowExpandButton();
            }
            
            // The objective data is applied after the rewards are added, and the collected state
            // is applied last.
            view.SetObjective(objectiveViewModel);
            
            if (objectiveViewModel.Collected)
            {
                view.SetCollected();
            }

            return view;
        }
        
        /// <summary>
        /// Instantiates new MapMilestoneProgressSeparatorView view from ui prefab
        /// </summary>
        public IMapMilestoneProgressSeparatorView CreateProgressSeparatorView()
        {
            var path = _pathResolver.GetMapMilestoneProgressSeparatorViewPath();
            return _uiFactory.Create<IMapMilestoneProgressSeparatorView>(path, true);
        }
        
        public IMapMilestoneObjectiveFlyRewardView CreateObjectiveFlyRewardView(RewardModel rewardModel)
        {
            // For boost rewards, Amount is passed as ExpirationTime, so Amount holds a duration
            // rather than a count for them.
            var options = new Options {Id = rewardModel.ItemId, Destination = RewardDestination.MapMilestone};
            if (rewardModel.IsBoostReward())
            {
                options.ExpirationTime = rewardModel.Amount;
            }
            
            var rewardView = _rewardViewFactory.Create(rewardModel.Type, options);
            var path = _pathResolver.GetMapMilestoneObjectiveFlyRewardViewPath();
            var view = _uiFactory.Create<IMapMilestoneObjectiveFlyRewardView>(path, true);
            // The fly view is returned as given back by WithReward after the reward icon is
            // attached.
            return view.WithReward(rewardView);
        }

        /// <summary>
        /// Shared by regular and grand reward views; the path decides which prefab is used, and T
        /// only needs the common reward view members.
        /// </summary>
        private T CreateRewardView<T>(string path, RewardModel reward) where T : IMapMilestoneRewardViewBase
        {
            var view = _uiFactory.Create<T>(path, true);
            
            // Boost rewards return early: their Amount is shown as a short formatted duration, and
            // Duration is never set.
            if (reward.IsBoostReward())
            {
                var rewardView = _rewardViewFactory.Create(reward.Type, new Options {ExpirationTime = reward.Amount, Id = reward.ItemId, Destination = RewardDestination.MapMilestone});
                view.SetReward(rewardView);
                view.Text = TimeFormatter.ToMarketingMajorDescriptionString(reward.Amount, TimeFormatter.Settings.Short);
                return view;
            }

            var baseReward = _rewardViewFactory.Create(reward.Type, new Options { Id = reward.ItemId, Destination = RewardDestination.MapMilestone } );
            view.SetReward(baseReward);
            switch (reward.Type)
            {
                // Daily credits and coins get a "+" prefix. With ExpirationDays of 3 the timer
                // reads "For 3d"; null Options or a non-positive day count leaves the timer
                // untouched.
                case RewardType.DailyCredits:
                case RewardType.DailyCoins:
                    view.Text = "+"+NumberConverter.ToString(reward.Amount, TextModes.RandomCharactersOnly);
                    
                    if (reward.Options?.ExpirationDays > 0)
                    {
                        view.Duration = $"For {reward.Options.ExpirationDays}d";
                    }
                    break;
                default:
                    // Every other type shows the converted amount without a prefix or a duration.
                    view.Text = NumberConverter.ToString(reward.Amount, TextModes.RandomCharactersOnly);
                    break;
            }

            return view;
        }
        
        private void SetPopupDataBinding(ICityStarsProgressViewComponent component, MapMilestoneProgressInfo info, bool withStars)
        {
            // The info popup uses CreateWithStars and the locked popup uses Create, chosen by
            // withStars.
            var progressData = withStars ? _progressDataModelFactory.CreateWithStars(info) : _progressDataModelFactory.Create(info);
            
            var dataBinding = new DataViewBindingEx();
            // Each view model type is bound to a view type, and the factories registered below
            // create instances of those views when the component needs them.
            dataBinding.Bind<MilestoneActiveCityViewModel, CityStarsProgressTemplateView>();
            dataBinding.Bind<ComingSoonCityViewModel, ComingSoonTemplateView>();
            dataBinding.Bind<CityStarsSeparatorViewModel, CityStarsProgressSeparatorView>();
            
            dataBinding.RegisterViewFactory(CreateCityStarsProgressTemplateView);
            dataBinding.RegisterViewFactory(CreateComingSoonTemplateView);
            // The lambda reads component.Height each time a separator is created, not when the
            // binding is set up.
            dataBinding.RegisterViewFactory(() => CreateCityStarsProgressSeparatorView(component.Height));
            
            component.SetDataBinding(progressData, dataBinding);
        }

        private CityStarsProgressTemplateView CreateCityStarsProgressTemplateView()
        {
            var path = _pathResolver.GetCityStarsProgressTemplateViewPath();
            return _uiFactory.Create<CityStarsProgressTemplateView>(path, true);
        }
        
        private CityStarsProgressSeparatorView CreateCityStarsProgressSeparatorView(float viewHeight)
        {
            var path = _pathResolver.GetCityStarsProgressSeparatorViewPath();
            var view = _uiFactory.Create<CityStarsProgressSeparatorView>(path, true);
            // Centres the separator vertically in the row: a row height of 100 and a separator
            // height of 40 give an offset of 30.
            view.VerticalOffset = (viewHeight - view.Height) / 2;
            return view;
        }

        private ComingSoonTemplateView CreateComingSoonTemplateView()
        {
            var path = _pathResolver.GetComingSoonTemplateViewPath();
            return _uiFactory.Create<ComingSoonTemplateView>(path, true);
        }
    }
}
