/*
 * Runs the login rewards popup. It loads the animation config, then creates the main view, two
 * star effects and the credit and powerup fly views. It then plays the credit and powerup fly
 * animations, claims the rewards and completes with no value. The three steps run as one Flow
 * bound to StopToken. Fields set by a step can still be null if an earlier step was cancelled or
 * the config did not load. Without a config, the popup still appears, but the rewards are claimed
 * with no animation.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.LoginRewards.Infra;
using BB.Features.LoginRewards.Views;
using BB.Features.Models.Rewards;
using BB.Features.ResourceConfig;
using BB.Features.Rewards;
using BB.Features.TopPanel.Widgets.Credits.Views;
using BB.Features.TopPanel.Widgets.PowerUps.Views;
using BB.Features.VisitAnimator;
using BB.Features.VisitAnimator.View;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Features.LoginRewards
{
    internal class LoginRewardsController : ControllerWithResultBase
    {
        /// <summary>
        /// The rewards to show and claim, supplied by whoever creates this controller.
        /// </summary>
        private readonly RewardModel[] _rewards;
        private readonly GameSession _gameSession;
        private readonly ILoginRewardsCreditsAnimator _creditsAnimator;
        private readonly ILoginRewardsPowerupsAnimator _powerupsAnimator;
        private readonly IRewardsManager _rewardsManager;
        private readonly ILoginRewardsViewsFactory _loginRewardsViewsFactory;
        private readonly IResourceConfigLoader _configLoader;
        private readonly ILoginRewardsResourcesPathResolver _pathResolver;

        /// <summary>
        /// Set in CreateViewsAsync and null until then. The fly view lists also stay null when
        /// there is no config or when creation is cancelled.
        /// </summary>
        private ILoginRewardsWidgetStarsView _creditStars;
        private ILoginRewardsWidgetStarsView _powerupStars;
        private ILoginRewardsView _view;
        private IReadOnlyList<IFlyView> _creditViews;
        private IReadOnlyList<IFlyView> _powerupViews;
        private LoginRewardsAnimationConfig _animationConfig;

        public override bool HasFastInitialization => true;

        public LoginRewardsController(
            RewardModel[] rewards,
            GameSession gameSession,
            ILoginRewardsCreditsAnimator creditsAnimator,
            ILoginRewardsPowerupsAnimator powerupsAnimator,
            IRewardsManager rewardsManager,
            ILoginRewardsViewsFactory loginRewardsViewsFactory,
            IResourceConfigLoader configLoader,
            ILoginRewardsResourcesPathResolver pathResolver
        )
        {
            _rewards = rewards;
            _gameSession = gameSession;
            _creditsAnimator = creditsAnimator;
            _powerupsAnimator = powerupsAnimator;
            _rewardsManager = rewardsManager;
            _loginRewardsViewsFactory = loginRewardsViewsFactory;
            _configLoader = configLoader;
            _pathResolver = pathResolver;
        }


        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // The tasks are chained in this order because each one depends on the one before.
            // CreateViewsAsync reads the config set by GetConfigAsync, and PlayAsync reads the
            // views set by CreateViewsAsync.
            await new Flow(StopToken, nameof(LoginRewardsController))
                .WithTask(GetConfigAsync)
                .WithTask(CreateViewsAsync)
                .WithTask(PlayAsync).Run();

            // Unit.Nothing carries no data; completing only signals that the popup has finished.
            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            // Releases everything created in CreateViewsAsync. The last call both removes the main
            // view from the canvas and disposes it.
            _creditViews.DisposeAll();
            _powerupViews.DisposeAll();
            _creditStars.DisposeIfNotNull();
            _powerupStars.DisposeIfNotNull();
            Canvas.RemoveChild(_view, ComponentRemoveMode.RemoveFromParentAndDispose);
        }

        protected override void OnDispose()
        {
        }

        private async Task GetConfigAsync()
        {
            var loadConfigResult = await _configLoader.GetConfigAsync<LoginRewardsAnimationConfig>(
                _pathResolver.GetLoginRewardsConfigPath(),
                StopToken
            );

            // The config is kept only if loading completed and the controller is still alive.
            // Otherwise _animationConfig stays null and the later steps take their no-animation
            // paths.
            if (loadConfigResult.IsCompleted && IsControllerAlive)
                _animationConfig = loadConfigResult.Result;
        }

        private async Task CreateViewsAsync()
        {
            // The two star views and the main view are requested together and come back as Item1
            // to Item3, in this order.
            var createViewsResult = await TransactionsFacade
                .CreateAllOrDisposeAsync<ILoginRewardsWidgetStarsView, ILoginRewardsWidgetStarsView, ILoginRewardsView>(
                    () => _loginRewardsViewsFactory.CreateCreditStarsAsync(StopToken),
                    () => _loginRewardsViewsFactory.CreatePowerupStarsAsync(StopToken),
                    () => _loginRewardsViewsFactory.CreateLoginRewardsViewAsync(StopToken),
                    StopToken
                );

            if (createViewsResult.IsCancelled || IsControllerDead)
                return;

            _creditStars = createViewsResult.Result.Item1;
            _powerupStars = createViewsResult.Result.Item2;
            _view = createViewsResult.Result.Item3;

            // The icon shows how the current session's user signed in.
            _view.SetLoginTypeIcon(_gameSession.UserInventory.OAuthType);
            Canvas.AddChild(_view);

            // Without a config, no fly views are created, but the main view is already on the
            // canvas.
            if (_animationConfig == null)
                return;

            // Creates flyCreditsCount credit fly views; a count of 5 gives the credits animator a
            // list of five views.
            var loadCreditsResult = await _loginRewardsViewsFactory.CreateCreditsAsync(
                _animationConfig.flyCreditsCount,
                StopToken
            );

            if (loadCreditsResult.IsCancelled || IsControllerDead)
            {
                // Views that finished loading after a stop were never stored in a field that
                // OnStop releases, so they are disposed here.
                loadCreditsResult.DisposeIfCompleted();
                return;
            }

            _creditViews = loadCreditsResult.Result;

            var loadPowerupsResult =
                await _loginRewardsViewsFactory.CreatePowerupsAsync(_animationConfig.flyPowerupsCount, StopToken);

            if (loadPowerupsResult.IsCancelled || IsControllerDead)
            {
                loadPowerupsResult.DisposeIfCompleted();
                return;
            }

            _powerupViews = loadPowerupsResult.Result;
        }

        private Task PlayAsync()
        {
            // With no config, the rewards are claimed at once and the step ends without any fly or
            // star animation.
            if (_animationConfig == null)
            {
                _rewardsManager.ClaimRewards(_rewards);
                return Task.CompletedTask;
            }

            // Each animation runs only if at least one reward has the matching type. A list with
            // only credits leaves the powerup task already completed.
            var creditsAnimationTask = _rewards.Any(r => r.Type == RewardType.Credits)
                ? _creditsAnimator.PlayAsync(
                    _creditViews,
                    _view.CreditsPlaceholder,
                    _animationConfig.flyDelayMs,
                    n =>
                    {
                        // The animator calls this with a target node, and the credit stars play at
                        // that node.
                        return AnimateStarsAsync(_creditStars, n);
                    },
                    ViewContext,
                    StopToken
                )
                : Task.CompletedTask;

            var powerupAnimationTask = _rewards.Any(r => r.Type == RewardType.Powerups)
                ? _powerupsAnimator.PlayAsync(
                    _powerupViews,
                    _view.PowerupsPlaceholder,
                    _animationConfig.flyDelayMs,
                    n =>
                    {
                        return AnimateStarsAsync(
                            _powerupStars,
                            n
                        );
                    },
                    ViewContext,
                    StopToken
                )
                : Task.CompletedTask;

            // Rewards are claimed right after both animations are started, not after they finish,
            // so a stop during the animation does not skip the claim.
            _rewardsManager.ClaimRewards(_rewards);

            // The step ends when both tasks finish; a skipped animation counts as already
            // finished.
            return Task.WhenAll(creditsAnimationTask, powerupAnimationTask);
        }

        /// <summary>
        /// Attaches the shared stars view under parent, positions it relative to parent and plays
        /// it. It then detaches the view without disposing it, so the same view can be used on the
        /// next call. OnStop disposes it.
        /// </summary>
        private static async Task AnimateStarsAsync(
            ILoginRewardsWidgetStarsView starsView,
            ContainerNode parent
        )
        {
            parent.AddChild(starsView);

            starsView.Content.TransformModel.Position =
                parent.CalculateRelativePosition(starsView.Content);
            await starsView.PlayAsync();
            parent.RemoveChild(starsView, ComponentRemoveMode.RemoveFromParent);
        }
    }
}
