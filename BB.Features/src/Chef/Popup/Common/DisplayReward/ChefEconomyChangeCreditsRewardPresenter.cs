/*
 * Shows the credits reward in a popup. When the session asks for the economy-change animation, it
 * also animates the value from the old credits amount to the new one. SetupView must run first: it
 * creates the credits component for the node and, if the animation is wanted, prepares the
 * animator; SetData throws if SetupView was skipped. SetData picks the old and new rewards and
 * shows the old amount when there is one, otherwise the new amount. Start subscribes to the header
 * animation event and Stop unsubscribes. When the event fires with both rewards known, the
 * session's animation config is loaded and the animator counts from the old amount to the new one.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.ResourceConfig;
using BB.Features.Models.Rewards;
using BB.Features.Chef.Popup.Common.EconomyChange;
using Monosyne.Scene.V3;
using System.Linq;

namespace BB.Features.Chef.Popup.Common.DisplayReward
{
    internal class ChefEconomyChangeCreditsRewardPresenter : IChefEconomyChangeCreditsRewardPresenter
    {
        private readonly Func<ContainerNode, IChefCreditsComponent> _componentFunc;
        private readonly ChefEventAggregator _chefEventAggregator;
        private readonly ChefSession _chefSession;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly IEconomyChangeCreditsAnimator _economyChangeCreditsAnimator;
        /// <summary>
        /// Set by SetupView; while it is null, SetData throws.
        /// </summary>
        private IChefCreditsComponent _component;
        /// <summary>
        /// Set only when the session wants the animation. Otherwise it stays null, and the
        /// animation handler returns early.
        /// </summary>
        private RewardModel _oldReward;
        private RewardModel _newReward;

        public ChefEconomyChangeCreditsRewardPresenter(Func<ContainerNode, IChefCreditsComponent> componentFunc,
            ChefEventAggregator chefEventAggregator,
            ChefSession chefSession, IResourceConfigLoader resourceConfigLoader,
            IChefResourcesPathResolver chefResourcesPathResolver,
            IEconomyChangeCreditsAnimator economyChangeCreditsAnimator)
        {
            _componentFunc = componentFunc;
            _chefEventAggregator = chefEventAggregator;
            _chefSession = chefSession;
            _resourceConfigLoader = resourceConfigLoader;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _economyChangeCreditsAnimator = economyChangeCreditsAnimator;
        }

        public void SetupView(ContainerNode node)
        {
            _component = _componentFunc(node);

            // Without the animation flag the animator is never set up, but it is never used
            // either: _oldReward stays null, so the handler returns before AnimateAsync.
            if (_chefSession.ShouldPlayEconomyChangeAnimation)
            {
                _economyChangeCreditsAnimator.Setup(node, _component);
            }
        }

        public void SetData(RewardModel[] rewards)
        {
            if (_component == null)
            {
                throw new InvalidOperationException($"{nameof(SetupView)} was never called.");
            }

            // Example: if IsChefOldCreditRewards matches a reward of 100 and the first
            // Credits-type reward is 150, then 100 is shown now and the later animation counts up
            // to 150. Without the flag, _oldReward is null and 150 is shown straight away.
            _oldReward = _chefSession.ShouldPlayEconomyChangeAnimation
                ? rewards.FirstOrDefault(r => r.IsChefOldCreditRewards())
                : null;
            _newReward = rewards.FirstOrDefault(r => r.Type == RewardType.Credits);

            var rewardToDisplay = _oldReward ?? _newReward;
            // If neither reward is found, SetReward is not called and the component keeps its
            // previous value.
            if (rewardToDisplay != null)
            {
                _component.SetReward(rewardToDisplay.Amount);
            }
        }

        public void Start()
        {
            _chefEventAggregator.PlayEconomyChangeHeaderAnimation.Subscribe(OnPlayEconomyChangeAnimationAsync);
        }

        public void Stop()
        {
            _chefEventAggregator.PlayEconomyChangeHeaderAnimation.Unsubscribe(OnPlayEconomyChangeAnimationAsync);
        }

        private async Task OnPlayEconomyChangeAnimationAsync(CancellationToken token)
        {
            // There is nothing to animate without both amounts, for example when the animation
            // flag is off or SetData has not run since SetupView.
            if (_oldReward == null || _newReward == null)
            {
                return;
            }

            var configLoadingResult =
                await _resourceConfigLoader.GetConfigAsync<EconomyChangeCreditsAnimationConfig>(
                    _chefResourcesPathResolver.GetHeaderEconomyChangeCreditsAnimationConfigPath(_chefSession.Id), token);
            // If the config fails to load, the animation is skipped and the old amount stays on
            // screen.
            if (configLoadingResult.IsCompleted)
            {
                await _economyChangeCreditsAnimator.AnimateAsync(_oldReward.Amount, _newReward.Amount,
                    configLoadingResult.Result, token);
            }
        }
    }
}
