/*
 * Creates the milestone-rewards popup. It fills the popup's rewards component with the given
 * rewards and picks the reward box trajectory by tank size. It then loads the named animation
 * config and sets the reward box skin from the milestone whose index matches.
 */
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectMilestoneRewards.Views;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectMilestoneRewards.Views.Config;
using BB.Features.Models.Rewards;
using BB.Features.ResourceConfig;
using BB.Features.Rewards.Command;
using System.Linq;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectMilestoneRewards.Common
{
    internal class CollectMilestoneRewardsViewFactory : ICollectMilestoneRewardsViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly ICollectMilestoneRewardsPathResolver _pathResolver;
        private readonly ISimpleSetupRewardsCommand _simpleSetupRewardsCommand;
        private readonly IResourceConfigLoader _configLoader;

        public CollectMilestoneRewardsViewFactory(
            IUiFactory uiFactory, 
            ICollectMilestoneRewardsPathResolver pathResolver,
            ISimpleSetupRewardsCommand simpleSetupRewardsCommand,
            IResourceConfigLoader configLoader
        )
        {
            _uiFactory = uiFactory;
            _pathResolver = pathResolver;
            _simpleSetupRewardsCommand = simpleSetupRewardsCommand;
            _configLoader = configLoader;
        }

        public ICollectMilestoneRewardsView CreateCollectMilestoneRewardsView(
            RewardModel[] rewards,
            int milestoneIndex,
            string configName,
            FishTankSize fishTankSize
        )
        {
            var view = _uiFactory.Create<ICollectMilestoneRewardsView>(_pathResolver.GetCollectMilestoneRewardsViewPath());
            
            // Fills the popup's rewards component straight from the rewards array the caller
            // passes in.
            _simpleSetupRewardsCommand.Execute(view.RewardsComponent, rewards);
            view.SetRewardBoxFlyTrajectory(fishTankSize);

            // The config path is resolved from configName, and the config is fetched through the
            // loader on every call.
            var config = _configLoader.GetConfig<CollectMilestoneRewardsAnimationConfig>(_pathResolver.GetCollectMilestoneViewConfigPath(configName));

            // First throws InvalidOperationException when no milestone has this index. If several
            // match, the earliest listed supplies the skin.
            view.SetRewardBoxSkin(config.Milestones.First(x => x.Index == milestoneIndex).Skin);
            return view;
        }
    }
}
