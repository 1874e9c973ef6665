/*
 * Runs the newer level-up popup as a child controller that completes with Unit. On start it builds
 * the popup through a chain of view creation steps and shows it with fading limited to closing. It
 * waits for the popup result, posts a feed entry if the player chose to share, and then completes.
 * While the popup is shown, its reward-shown and collect events drive reward display,
 * flying-reward animations, reward claiming, chest animation and closing. The event subscriptions
 * made during creation are disposed when the controller stops.
 */
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.LevelUp.Animators;
using BB.Features.LevelUp.Infrastructure;
using BB.Features.LevelUp.Models;
using BB.Features.LevelUp.Views;
using BB.Features.Rewards;
using BB.Features.Utils;
using BB.Features.Utils.Showing;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;

namespace BB.Features.LevelUp
{
    internal class LevelUpPopupController : ControllerWithResultBase<Unit>
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ShowingBehaviorFactory _showingBehaviorFactory;
        private readonly ILevelUpPopupViewFactory _viewFactory;
        /// <summary>
        /// FlyRewardsAsync plays only the animators whose Reward kind has rewards in the model.
        /// </summary>
        private readonly ILevelUpPopupAnimator[] _animators;
        private readonly IRewardsManager _rewardsManager;
        private readonly ILevelUpPopupDecorationFactory[] _decorationFactories;
        private readonly LevelUpPopupModel _model;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;

        /// <summary>
        /// Stays null until SubscribeToPopupEvents runs during popup creation.
        /// </summary>
        private IDisposable[] _subscriptions;

        public LevelUpPopupController(
            IShowPopupCommand showPopupCommand,
            ShowingBehaviorFactory showingBehaviorFactory,
            LevelUpPopupModel model,
            ILevelUpPopupViewFactory viewFactory,
            ILevelUpPopupAnimator[] animators,
            IRewardsManager rewardsManager,
            ILevelUpPopupDecorationFactory[] decorationFactories,
            IFeedpostSharingCommand feedpostSharingCommand
        )
        {
            _showPopupCommand = showPopupCommand;
            _showingBehaviorFactory = showingBehaviorFactory;
            _model = model;
            _viewFactory = viewFactory;
            _animators = animators;
            _rewardsManager = rewardsManager;
            _decorationFactories = decorationFactories;
            _feedpostSharingCommand = feedpostSharingCommand;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// As an async void override, this method is not awaited by its caller; the parent gets the
        /// outcome only through Complete.
        /// </summary>
        protected override async void OnStart()
        {
            var resultOperation = await _showPopupCommand.CreateAndShowPopupAsync<ILevelUpPopup, LevelUpPopupResult>(
                CreateAndConfigure(StopToken),
                ViewContext,
                StopToken,
                _showingBehaviorFactory
                    .Setup(h =>
                    {
                        // Fading is used only on close; showing uses the helper's invisible
                        // fade-in settings, and the fade settings are built with 0.
                        h.ShowOptions = ShowingBehaviorOptions.FadeCloseOnly;
                        h.FadeInSettings = ShowingBehaviorHelper.InvisibleFadeInSettings;
                        h.FadeSettings = new FadeSettings(0f);
                    })
                    .Create()
            );

            // Sharing is skipped once the controller is no longer alive, or when the popup
            // operation did not complete with ContinueAndShare.
            if (IsControllerAlive && resultOperation.IsCompleted && resultOperation.Result == LevelUpPopupResult.ContinueAndShare)
            {
                await _feedpostSharingCommand.ExecuteAsync(this, Feedpost.LevelUp(_model.Levels.Current));
            }

            // Complete is reached on both the share and no-share paths.
            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            UnsubscribeFromPopupEvents();
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Chains popup creation with the follow-up steps. The second lambda given to WithVoid is a
        /// condition: chests are shown only when the model has chest rewards, and the share
        /// checkbox is hidden only when sharing isn't supported.
        /// </summary>
        private ViewFactoryFlow<ILevelUpPopup> CreateAndConfigure(CancellationToken token)
        {
            return new ViewFactoryFlow<ILevelUpPopup>(() => _viewFactory.CreatePopupAsync(token), token, nameof(HandleLevelUpCommand))
                .WithTask(popup => _viewFactory.CreateFlyingRewardsAsync(popup, _model, token))
                .WithTask(popup => _viewFactory.CreateWidgetStarsAsync(popup, token))
                .WithTask(AddDecorationsAsync)
                .WithVoid(SubscribeToPopupEvents)
                .WithVoid(popup => popup.ShowChests(), () => _model.HasRewards(LevelUpPopupReward.Chests))
                .WithVoid(popup => popup.SetLevels(_model.Levels))
                .WithVoid(popup => popup.HideShareCheckBox(), () => !_model.SupportsSharing);
        }

        private async Task<IOperationResult> AddDecorationsAsync(ILevelUpPopup popup)
        {
            // Starts every decoration factory at once and waits for all of them; with no factories
            // the result array is empty and nothing is added.
            var operations = await Task.WhenAll(_decorationFactories.Select(f => f.CreateAsync(_model, popup.Config, popup.Content, StopToken)));

            // If the controller was stopped meanwhile, no decoration is added as a child
            // controller, but the step still returns Completed.
            if (StopToken.IsCancellationRequested)
            {
                return OperationResult.Completed;
            }

            // Only completed operations contribute a child controller; failed or cancelled ones
            // are dropped.
            operations.Where(r => r.IsCompleted).ForEach(o => AddController(o.Result));

            return OperationResult.Completed;
        }

        private void SubscribeToPopupEvents(ILevelUpPopup popup)
        {
            // Each entry pairs an add and a remove lambda, so disposing it detaches the handler;
            // UnsubscribeFromPopupEvents relies on this.
            _subscriptions = new[]
            {
                EventUtils.CreateDisposableSubscription<ILevelUpPopup, LevelUpPopupReward>(a => popup.RewardShown += a, a => popup.RewardShown -= a, OnRewardShown),
                EventUtils.CreateDisposableSubscription<ILevelUpPopup, LevelUpPopupResult>(a => popup.CollectClicked += a, a => popup.CollectClicked -= a, OnCollectClicked)
            };
        }

        private void UnsubscribeFromPopupEvents()
        {
            // The null-conditional covers a stop that happens before the popup was created and
            // subscribed.
            _subscriptions?.ForEach(s => s.Dispose());
        }

        /// <summary>
        /// Animates the amount for the shown reward kind; the PopupRewards indexer requires that
        /// key to be present.
        /// </summary>
        private async void OnRewardShown(ILevelUpPopup popup, LevelUpPopupReward key)
        {
            await popup.ShowRewardAsync(key, _model.PopupRewards[key]);
        }

        /// <summary>
        /// Flying rewards and hiding the collect button run together, then the chest animation runs
        /// only when the model has chests, then the close delay, and finally the popup closes with
        /// the clicked result; the flow is bound to StopToken.
        /// </summary>
        private async void OnCollectClicked(ILevelUpPopup popup, LevelUpPopupResult result)
        {
            await new Flow(StopToken, nameof(OnCollectClicked))
                .WithTasks(() => new[] { FlyRewardsAsync(popup), popup.HideCollectButtonAsync() })
                .WithTask(popup.AnimateChestsAsync, _model.HasRewards(LevelUpPopupReward.Chests))
                .WithTask(popup.WaitCloseDelayAsync)
                .WithVoid(() => popup.DoClose(result))
                .Run();
        }

        /// <summary>
        /// Starts the matching animators first, claims the rewards as soon as the animations have
        /// started rather than when they finish, and returns one task that waits for all
        /// animations. For example, if only coins and chests have rewards, only those two animators
        /// play.
        /// </summary>
        private Task FlyRewardsAsync(ILevelUpPopup popup)
        {
            var animatorTasks = _animators
                .Where(a => _model.HasRewards(a.Reward))
                .Select(a => a.PlayAsync(
                        popup.RewardViews[a.Reward],
                        popup.RewardFlyFromNodes[a.Reward],
                        popup.Config.flyDelay,
                        n => popup.StarsViews.TryGetValue(a.Reward, out var starsView) ? AnimateStarsAsync(starsView, n) : Task.CompletedTask,
                        ViewContext, StopToken
                    )
                )
                .ToArray();

            _rewardsManager.ClaimRewards(_model.Rewards);

            return Task.WhenAll(animatorTasks);
        }

        /// <summary>
        /// Temporarily attaches the stars view under the node passed by the animator, positions its
        /// content relative to that node, plays it and then detaches it; a null stars view does
        /// nothing.
        /// </summary>
        private static async Task AnimateStarsAsync(
            ILevelUpPopupWidgetStarsView starsView,
            ContainerNode parent
        )
        {
            if (starsView == null)
            {
                return;
            }

            parent.AddChild(starsView);
            starsView.Content.TransformModel.Position = parent.CalculateRelativePosition(starsView.Content);

            await starsView.PlayAsync();
            
            parent.RemoveChild(starsView);
        }
    }
}
