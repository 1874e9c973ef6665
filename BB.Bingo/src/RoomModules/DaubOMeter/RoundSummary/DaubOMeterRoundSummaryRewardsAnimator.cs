/*
 * Plays the round-summary animation for one accrued reward. The public entry picks a path by
 * reward type. Each path builds a shell or announcer view around the reward and hands it to the
 * progress view's rewards table as its only item. It then waits one frame and runs a Flow that
 * shows the table item, animates the reward and hides the item again. Currency and collection
 * rewards fly from the table to their targets on the summary view, and collection items may also
 * fly on to wheel-of-offers progress. Every awaited step checks for cancellation and returns
 * early.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common;
using BB.Bingo.Common.Actions;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.DaubOMeter.Common;
using BB.Bingo.RoomModules.DaubOMeter.FeatureBar;
using BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views;
using BB.Bingo.RoomModules.WheelOfOffers.RoundSummary;
using BB.Features.CollectionItems;
using BB.Features.Models.Rewards;
using BB.Features.RoundResults.View.Components;
using BB.Features.Rewards;
using BB.Features.Rewards.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Threading;

namespace BB.Bingo.RoomModules.DaubOMeter.RoundSummary
{
    /// <summary>
    /// Stateless between calls apart from the injected factories, so each call builds and owns its
    /// own views and table item.
    /// </summary>
    internal class DaubOMeterRoundSummaryRewardsAnimator : IDaubOMeterRoundSummaryRewardsAnimator
    {
        private readonly IFramePulse _framePulse;
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;
        private readonly IDaubOMeterProgressView _progressView;
        private readonly IDaubOMeterViewsFactory _daubOMeterViewsFactory;
        /// <summary>
        /// Used only for collection reward views; the other instance of the same interface, in
        /// _flyRewardItemsFactory, builds currency views.
        /// </summary>
        private readonly IRoundSummaryRewardItemsFactory _rewardsItemsFactory;
        private readonly IDaubOMeterRewardsTableViewFactory _daubOMeterRewardsTableViewFactory;
        private readonly IWheelOfOffersProgressAnimator _wheelOfOffersProgressAnimator;
        private readonly IRoundSummaryRewardsAnimationsFactory _animationsFactory;
        private readonly IBingoRoomSoundsPlayer _bingoCitySoundsPlayer;
        private readonly IRoundSummaryRewardItemsFactory _flyRewardItemsFactory;
        /// <summary>
        /// Builds the generic reward view that the announcer wraps in the default path.
        /// </summary>
        private readonly IRewardViewFactory _rewardItemsFactory;
        private readonly ICreateResourceCommand _createResourceCommand;

        public DaubOMeterRoundSummaryRewardsAnimator(
            IFramePulse framePulse,
            IDaubOMeterProgressView progressView,
            IRewardDescriptionTextCreator rewardDescriptionTextCreator,
            IDaubOMeterViewsFactory daubOMeterViewsFactory,
            IRoundSummaryRewardItemsFactory rewardsItemsFactory,
            IDaubOMeterRewardsTableViewFactory daubOMeterRewardsTableViewFactory,
            IWheelOfOffersProgressAnimator wheelOfOffersProgressAnimator,
            IRoundSummaryRewardsAnimationsFactory animationsFactory,
            IBingoRoomSoundsPlayer bingoCitySoundsPlayer,
            IRoundSummaryRewardItemsFactory flyRewardItemsFactory,
            IRewardViewFactory rewardItemsFactory,
            ICreateResourceCommand createResourceCommand
        )
        {
            _framePulse = framePulse;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
            _progressView = progressView;
            _daubOMeterViewsFactory = daubOMeterViewsFactory;
            _rewardsItemsFactory = rewardsItemsFactory;
            _daubOMeterRewardsTableViewFactory = daubOMeterRewardsTableViewFactory;
            _wheelOfOffersProgressAnimator = wheelOfOffersProgressAnimator;
            _animationsFactory = animationsFactory;
            _bingoCitySoundsPlayer = bingoCitySoundsPlayer;
            _flyRewardItemsFactory = flyRewardItemsFactory;
            _rewardItemsFactory = rewardItemsFactory;
            _createResourceCommand = createResourceCommand;
        }

        /// <summary>
        /// Routes by type. CurrencyCardReward and ItemBoosterReward take the collection path.
        /// Ticket and WinCoins take the currency path with announce set to true, which adds a
        /// rotate step. CurrencyReward passes reward.ItemId as the sub-item id so its currency view
        /// can differ per item. Coins takes the currency path with no announce step and no sub-item
        /// id. RoomPoints plays only when city progress is available. Any other type gets the
        /// non-flying announcer animation.
        /// </summary>
        public Task PlayAccuredFlyRewardAnimationAsync(RewardModel reward, IRoundSummaryView view, RoundSummaryContext context, DaubOMeterRewardsTableParameters parameters, CancellationToken token)
        {
            switch (reward.Type)
            {
                case RewardType.CurrencyCardReward:
                case RewardType.ItemBoosterReward:
                    {
                        return PlayAccruedCollectionFlyAnimationAsync(reward, view, context, parameters, token);
                    }
                case RewardType.Ticket:
                case RewardType.WinCoins:
                    {
                        return PlayCurrencyAccuredFlyAnimationAsync(reward, view, context, parameters, true, token);
                    }
                case RewardType.CurrencyReward:
                    {
                        return PlayCurrencyAccuredFlyAnimationAsync(reward, view, context, parameters, false, token, reward.ItemId);
                    }
                case RewardType.Coins:
                    {
                        return PlayCurrencyAccuredFlyAnimationAsync(reward, view, context, parameters, false, token);
                    }
                case RewardType.RoomPoints:
                    {
                        return PlayRoomPointAccuredFlyAnimationAsync(reward, view, context, parameters, token);
                    }
                default:
                    {
                        return PlayDefaultAccuredFlyAnimationAsync(reward, view, parameters, token);
                    }
            }
        }

        /// <summary>
        /// Falls back to TextModes.Default for any type missing from
        /// DaubOMeterConstants.RewardsTextModesSettings. A type present in the settings gets its
        /// mapped mode.
        /// </summary>
        private static TextModes GetTextMode(RewardType type) => !DaubOMeterConstants.RewardsTextModesSettings.ContainsKey(type) ? TextModes.Default : DaubOMeterConstants.RewardsTextModesSettings[type];

        /// <summary>
        /// Shows the reward inside an announcer in the table without flying it anywhere. Steps run
        /// static animation, table show, announcer hide, then table hide.
        /// </summary>
        private async Task PlayDefaultAccuredFlyAnimationAsync(RewardModel reward, IRoundSummaryView view, DaubOMeterRewardsTableParameters parameters, CancellationToken token)
        {
            var rewardShellOp = await _daubOMeterViewsFactory.CreateRewardShellViewAsync(token);
            if (rewardShellOp.IsCancelled)
            {
                return;
            }

            var rewardShell = rewardShellOp.Result;

            // The announcer is downloaded as a resource. If that is cancelled, the shell created
            // just before has no other owner yet, so it is disposed here.
            var announceViewRes = await _createResourceCommand.ExecuteAsync<IAnnouncerAnimView>(DownloadSettings.Default, token);
            if (announceViewRes.IsCancelled)
            {
                rewardShell.Dispose();
                return;
            }

            var announceView = announceViewRes.Result;
            var item = _rewardItemsFactory.Create(reward, RewardDestination.Round);
            announceView.Wrap(item);
            var rewardTextMode = GetTextMode(reward.Type);
            var options = new Options { Amount = reward.Amount, ExpirationTime = reward.Amount };
            var rewardText = _rewardDescriptionTextCreator.Create(reward.Type, options, rewardTextMode);
            rewardShell.Configure(announceView, rewardText);
            rewardShell.SetTextColors(parameters.TextOutLinesColors, parameters.TextColor);
            var tableItemOp = await _daubOMeterRewardsTableViewFactory.CreateRewardsTableItemViewAsync(rewardShell, parameters, token);
            if (tableItemOp.IsCancelled)
            {
                return;
            }

            var tableItem = tableItemOp.Result;
            // A one-element array, so the table receives only this reward's item.
            _progressView.RewardsTableView.SetItemsViews(new[] { tableItem });

            // Resumes on the game's next frame action pass before animating. The token is checked
            // again because cancellation may arrive during that wait.
            await SwitchContext.GetAwaiter(view.Content.Game.NextFrameActionPass);
            if (token.IsCancellationRequested)
            {
                return;
            }

            var flow = new Flow(token, "DefaultAccruedCurrencyFlyAnimationFlow")
                .WithTask(announceView.StaticAnimationAsync)
                .WithTask(tableItem.ShowAsync)
                .WithTask(announceView.HideAnimationAsync)
                .WithTask(tableItem.HideAsync);
            await flow.Run();
        }

        /// <summary>
        /// When CityProgressInfo is not available, no views are created and an already completed
        /// task is returned.
        /// </summary>
        private Task PlayRoomPointAccuredFlyAnimationAsync(RewardModel reward, IRoundSummaryView view, RoundSummaryContext context, DaubOMeterRewardsTableParameters parameters, CancellationToken token)
        {
            return context.CityProgressInfo.IsAvaliable ? PlayCurrencyAccuredFlyAnimationAsync(reward, view, context, parameters, false, token) : TaskUtils.CompletedTask;
        }

        /// <summary>
        /// rewardSubItemId stays -1 unless the caller supplies an item id, as the CurrencyReward
        /// case does. When announce is true, a rotate-by-reward-type step runs between showing the
        /// table item and the fly.
        /// </summary>
        private async Task PlayCurrencyAccuredFlyAnimationAsync(RewardModel reward, IRoundSummaryView view, RoundSummaryContext context, DaubOMeterRewardsTableParameters parameters, bool announce, CancellationToken token, int rewardSubItemId = -1)
        {
            var rewardShellOp = await _daubOMeterViewsFactory.CreateRewardShellViewAsync(token);
            if (rewardShellOp.IsCancelled)
            {
                return;
            }

            var rewardShell = rewardShellOp.Result;
            // The same rewardItem is both configured into the shell and later flown out of it, so
            // it is disposed by the flow after the fly finishes.
            var rewardItem = _flyRewardItemsFactory.CreateCurrencyRewardView(reward.Type, rewardSubItemId);
            var rewardTextMode = GetTextMode(reward.Type);
            var options = new Options { Amount = reward.Amount, ExpirationTime = reward.Amount };
            var rewardText = _rewardDescriptionTextCreator.Create(reward.Type, options, rewardTextMode);
            rewardShell.SetTextColors(parameters.TextOutLinesColors, parameters.TextColor);
            rewardShell.Configure(rewardItem, rewardText);
            var tableItemOp = await _daubOMeterRewardsTableViewFactory.CreateRewardsTableItemViewAsync(rewardShell, parameters, token);
            if (tableItemOp.IsCancelled)
            {
                return;
            }

            var tableItem = tableItemOp.Result;
            _progressView.RewardsTableView.SetItemsViews(new[] { tableItem });

            await SwitchContext.GetAwaiter(view.Content.Game.NextFrameActionPass);
            if (token.IsCancellationRequested)
            {
                return;
            }

            // The fly action is built inside a lambda rather than up front. That way its start
            // position is read from the reward view's world transform only after the table item
            // has been shown.
            var flow = new Flow(token, "AccruedCurrencyFlyAnimationFlow")
                .WithTask(tableItem.ShowAsync);
            if (announce)
            {
                flow.WithTask(() => rewardItem.RotateStateByRewardIdAsync(reward.Type));
            }

                // After the fly, the reward view is disposed. tableItem.HideAsync is started
                // through WithVoid, so its task is not awaited by the flow.
                flow.WithTask(() => CreateCurrencyAccuredFlyAnimation(reward, rewardItem, view, context).StartActionAsync(_framePulse, token))
                .WithVoid(rewardItem.Dispose)
                .WithVoid(() => tableItem.HideAsync());
            await flow.Run();
        }

        /// <summary>
        /// The collection view is created synchronously. If the factory cannot build it for this
        /// item, city and collection type, the method returns and nothing is shown.
        /// </summary>
        private async Task PlayAccruedCollectionFlyAnimationAsync(RewardModel reward, IRoundSummaryView view, RoundSummaryContext context, DaubOMeterRewardsTableParameters parameters, CancellationToken token)
        {
            // Both dimensions use RewardSize.Height, so the collection item gets a square slot.
            // For example, a 120x80 RewardSize yields 80x80.
            var itemParams = new CollectionFlyRewardParameters(reward.ItemId, new Size(parameters.RewardSize.Height, parameters.RewardSize.Height), new CollectionItemValidationParameters(context.CityInfo.Id, nameof(DaubOMeterRoundSummaryRewardsAnimator)), context.CityInfo.CollectionType);
            if (!_rewardsItemsFactory.TryCreateCollectionRewardView(itemParams, out var rewardView))
            {
                return;
            }

            // Kept hidden until the table item has been shown. The flow then makes it visible
            // before the announcer's show animation.
            rewardView.Content.Visible = false;

            var announceViewRes = await _createResourceCommand.ExecuteAsync<IAnnouncerAnimView>(DownloadSettings.Default, token);
            if (announceViewRes.IsCancelled)
            {
                rewardView.Dispose();
                return;
            }

            var announceView = announceViewRes.Result;
            announceView.Wrap(rewardView);
            var tableItemOp = await _daubOMeterRewardsTableViewFactory.CreateRewardsTableItemViewAsync(announceView, parameters, token);
            // Also checks the token itself, not only the operation result, before touching the
            // view's position.
            if (tableItemOp.IsCancelled || token.IsCancellationRequested)
            {
                return;
            }

            // Set after the table item exists, placing the view at half its scaled size within its
            // parent (see CorrectCollectionPosition).
            rewardView.Content.TransformModel.Position = CorrectCollectionPosition(rewardView);

            var tableItem = tableItemOp.Result;

            _progressView.RewardsTableView.SetItemsViews(new[] { tableItem });

            await SwitchContext.GetAwaiter(view.Content.Game.NextFrameActionPass);
            if (token.IsCancellationRequested)
            {
                return;
            }

            var flow = new Flow(token, "AccruedCollectionFlyAnimationFlow")
                .WithTask(tableItem.ShowAsync)
                .WithVoid(() => rewardView.Content.Visible = true)
                .WithTask(announceView.ShowAnimationAsync)
                .WithTask(() => CreateAccruedCollectionFlyAnimation(reward, rewardView, rewardView.Content.BoundingRect.Size(), view, context).StartActionAsync(_framePulse, token))
                .WithVoid(rewardView.Dispose)
                .WithVoid(() => tableItem.HideAsync());
            await flow.Run();
        }

        /// <summary>
        /// Builds a sequence of three steps. First a blink-fly runs from the view's current world
        /// position to the summary component for this reward type. Then the factory's
        /// accrued-reward animation runs, followed by a 120 empty interval.
        /// </summary>
        private AbstractAction CreateCurrencyAccuredFlyAnimation(RewardModel reward, IFlyRewardView rewardView, IRoundSummaryView view, RoundSummaryContext context)
        {
            var actionsList = new List<AbstractAction>();
            var startPos = rewardView.Content.TransformModel.WorldTransform.Position;
            var flyTarget = view.GetComponent(reward.Type);
            var finishPos = flyTarget.RewardPosition;
            var blinkFlyParams = RoundSummaryAnimationsUtils.GetAccrueRewardsFlyParams(startPos, finishPos, view, reward.Type, true);
            // Detached only after the world start position has been captured above, so the fly
            // starts where the view was on screen.
            rewardView.RemoveFromParent();
            actionsList.Add(new WinBlinkFlyAction(rewardView, flyTarget, view, _bingoCitySoundsPlayer, blinkFlyParams));
            actionsList.Add(_animationsFactory.CreateAccuredRewardAnimation(reward, view, context));
            actionsList.Add(new EmptyIntervalAction(120));
            return new Sequence(actionsList);
        }

        /// <summary>
        /// The collection fly always has one movement leg, to the item's slot in the collections
        /// table. A second leg to wheel-of-offers progress is added only when WooProgressInfo is
        /// available and GetProgressForItem reports progress for this item.
        /// </summary>
        private AbstractAction CreateAccruedCollectionFlyAnimation(RewardModel reward, ICollectionFlyRewardView collectionFlyRewardView, Size size, IRoundSummaryView view, RoundSummaryContext context)
        {
            var actionsList = new List<AbstractAction>();
            var finishPos = view.CollectionsTableComponent.GetItemTargetPosition(reward.ItemId);
            var startPos = collectionFlyRewardView.Content.TransformModel.WorldTransform.Position;
            var collectionsBlinkFlyParams = new List<MovementParams> { RoundSummaryAnimationsUtils.GetCollectionRewardsFlyParams(startPos, finishPos, reward.ItemId, view, size) };
            // Placeholder so the sequence keeps the same shape when there is no progress fly. It
            // is replaced by the progress fly action when one applies.
            AbstractAction flyToTeamProgressAction = new EmptyIntervalAction();
            if (context.WooProgressInfo.IsAvailable)
            {
                // finishPos is passed in, so the progress leg starts from the collections table
                // slot where the first leg ends.
                var collectionItemProgress = _wheelOfOffersProgressAnimator.GetProgressForItem(reward.ItemId, context.CityInfo.Id, view, finishPos);
                if (collectionItemProgress.IsAvailable)
                {
                    collectionsBlinkFlyParams.Add(collectionItemProgress.MoveToProgressParams);
                    flyToTeamProgressAction = collectionItemProgress.FlyToProgressAction;
                }
            }

            collectionFlyRewardView.RemoveFromParent();
            // Movement params are handed over as an array in leg order: table slot first, then
            // progress if added.
            actionsList.Add(new CollectionFlyAction(collectionFlyRewardView, view, _bingoCitySoundsPlayer, collectionsBlinkFlyParams.ToArray(), context.CityInfo.CollectionType));
            actionsList.Add(flyToTeamProgressAction);
            actionsList.Add(_animationsFactory.CreateAccuredRewardAnimation(reward, view, context));
            actionsList.Add(new EmptyIntervalAction(120));
            return new Sequence(actionsList);
        }

        /// <summary>
        /// Returns half of the view's scaled width and height. For example, bounds of 100x80 at
        /// scale 0.5 give (25, 20). The caller uses this as the local position, offsetting the view
        /// by half its displayed size.
        /// </summary>
        private static Vector2D CorrectCollectionPosition(IContentView view)
        {
            var itemHalfWidth = view.Content.BoundingRect.Width * view.Content.TransformModel.Scale.X / 2.0f;
            var itemHalfHeight = view.Content.BoundingRect.Height * view.Content.TransformModel.Scale.Y / 2.0f;
            return new Vector2D(itemHalfWidth, itemHalfHeight);
        }
    }
}
