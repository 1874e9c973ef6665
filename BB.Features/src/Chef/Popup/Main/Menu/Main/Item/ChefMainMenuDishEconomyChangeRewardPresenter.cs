/*
 * Feeds a dish's old and new credit rewards to the economy-change component and runs its
 * animation. SetupView must come first, and SetData then picks the two amounts.
 * AnimateEconomyChangeAsync loads this session's animation config and animates only when both
 * amounts are known and the config has loaded.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common.DisplayReward;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Models.Rewards;
using BB.Features.ResourceConfig;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Menu.Main.Item
{
    internal class ChefMainMenuDishEconomyChangeRewardPresenter : IChefMainMenuDishEconomyChangeRewardPresenter
    {
        private readonly Func<ContainerNode, IChefMainMenuDishEconomyChangeRewardComponent> _componentFunc;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly ChefSession _chefSession;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;

        private IChefMainMenuDishEconomyChangeRewardComponent _component;
        private long? _oldReward;
        private long? _newReward;

        public ChefMainMenuDishEconomyChangeRewardPresenter(
            Func<ContainerNode, IChefMainMenuDishEconomyChangeRewardComponent> componentFunc,
            IResourceConfigLoader resourceConfigLoader,
            ChefSession chefSession,
            IChefResourcesPathResolver chefResourcesPathResolver)
        {
            _componentFunc = componentFunc;
            _resourceConfigLoader = resourceConfigLoader;
            _chefSession = chefSession;
            _chefResourcesPathResolver = chefResourcesPathResolver;
        }

        public void SetupView(ContainerNode containerNode)
        {
            _component = _componentFunc(containerNode);
        }

        public void SetData(DishModel dish)
        {
            // The old amount is the first reward flagged as old chef credits; without one, the
            // component text is not set here.
            var oldReward = dish.Rewards.FirstOrDefault(r => r.IsChefOldCreditRewards());

            if (oldReward != null)
            {
                _oldReward = oldReward.Amount;
                _component.SetData(oldReward.Amount);
            }

            // The new amount prefers the extra dish reward's original credits and falls back to
            // the first plain Credits reward. It stays null if neither exists.
            _newReward = dish.ExtraDishReward?.OriginalCredits ??
                         dish.Rewards.FirstOrDefault(r => r.Type == RewardType.Credits)?.Amount;
        }

        public async Task AnimateEconomyChangeAsync(CancellationToken token)
        {
            // Without both amounts there is nothing to animate from or to, so no config is loaded.
            if (!_oldReward.HasValue || !_newReward.HasValue)
            {
                return;
            }

            // The config path depends on the session id, so each chef session can use its own
            // timing.
            var configResult = await _resourceConfigLoader.GetConfigAsync<EconomyChangeCreditsAnimationConfig>(
                _chefResourcesPathResolver.GetMenuEconomyChangeCreditsAnimationConfigPath(_chefSession.Id),
                token);

            // A load that did not complete skips the animation, leaving the old amount shown.
            if (configResult.IsCompleted)
            {
                await _component.AnimateEconomyChangeAsync(_oldReward.Value, _newReward.Value, configResult.Result, token);
            }
        }

        public void ToAnimationMode()
        {
            _component.ToAnimationMode();
        }
    }
}
