/*
 * Runs a pick game as a controller. On initialize it builds a background view and the game view
 * from the factory, wrapping each node with id scalable_cont in a ScalableNode. On start it
 * switches to pick game music, adds both views to the canvas and runs a flow of begin, run and end
 * tasks tied to StopToken. The run task goes through the view's rounds in order, showing each one,
 * creating a child round controller for it and collecting completed round results up to the
 * model's last playable round. The end task shows the end screen, waits for the collect button,
 * optionally shares a feed post, and then completes with the last round's result and its coin
 * total.
 */
using BB.Assets;
using BB.Assets.Nodes;
using BB.Commands;
using BB.Controllers;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.MonosyneExt;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Models.Machine;
using BB.Slots.Common.Sounds;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common.Controllers.Results;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Views;
using Core;
using Core.Utils;
using Ioc;
using Monosyne.Components;
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using XLog;
using BB.Slots.Common.Flow;

namespace BB.Slots.Features.PickGames.Common.Controllers
{
    internal partial class PickGameController<TView> : ControllerWithResultBase<PickGameResultBase>
        where TView : IPickGameView
    {
        protected static readonly Logger Log = LogManager.Default.GetLogger(nameof(PickGameController<TView>));

        private const int BackgroundDrawOrder = 1;

        protected readonly PickGameParams Params;
        protected readonly ISlotUserSession UserSession;

        protected readonly ISlotViewsFactory SlotViewsFactory;
        protected readonly ISpinWinsCollector SpinWinsCollector;
        protected readonly IMachineSoundModel MachineSoundModel;
        protected readonly IFeedpostSharingCommand FeedpostSharing;
        protected readonly ICreateControllerCommand CreateControllerCommand;

        /// <summary>
        /// Completed round results in play order. EndGameAsync uses only the last one, and an empty
        /// list ends the game without an end screen.
        /// </summary>
        protected readonly List<PickGameRoundCompletedResult> Results;

        protected TView View;
        private IPickGameBackgroundView _backgroundView;

        /// <summary>
        /// Most recent non-empty win indicator reported by any round. It starts as Empty, so
        /// nothing is handed to the spin wins collector if no round ever reports one.
        /// </summary>
        private WinIndicatorData _lastIndicatorData;

        /// <summary>
        /// The feed post event looked up when sharing and passed to each round controller.
        /// Subclasses override it to use their own event.
        /// </summary>
        protected virtual FeedpostEventType BragEventType => FeedpostEventType.PickGameAdded;

        public PickGameController(
            PickGameParams parameters,
            ISlotUserSession userSession,
            ISlotViewsFactory slotViewsFactory,
            ISpinWinsCollector spinWinsCollector,
            IMachineSoundModel machineSoundModel,
            IFeedpostSharingCommand feedpostSharing,
            ICreateControllerCommand createControllerCommand)
        {
            Params = parameters;
            UserSession = userSession;

            SlotViewsFactory = slotViewsFactory;
            SpinWinsCollector = spinWinsCollector;
            MachineSoundModel = machineSoundModel;
            FeedpostSharing = feedpostSharing;
            CreateControllerCommand = createControllerCommand;

            _lastIndicatorData = WinIndicatorData.Empty;
            Results = new List<PickGameRoundCompletedResult>();
        }

        protected override void OnInitialize()
        {
            _backgroundView = new PickGameBackgroundView(Canvas.Game);
            _backgroundView.Content.DrawOrder = BackgroundDrawOrder;

            View = CreateView();
            // This runs once, before OnStart adds the view to the canvas, so the scalable wrappers
            // are already in place when the view is first shown.
            WrapScalableNodes(View.Content);
        }

        protected override async void OnStart()
        {
            SwitchMusic();

            Canvas.AddChild(View);
            Canvas.AddChild(_backgroundView);

            // Because OnStart is async void, it returns to its caller at the first await that does
            // not finish at once, while the flow keeps running.
            await CreatePickGameFlow().Run();
        }

        protected override void OnStop()
        {
            GetPickGameMusic().Stop();

            // The background is only detached here and is disposed in OnDispose.
            Canvas.RemoveChild(_backgroundView, ComponentRemoveMode.Remove);
            Canvas.RemoveChild(View, ComponentRemoveMode.Dispose);
        }

        protected override void OnDispose()
        {
            View.Dispose();
            _backgroundView.Dispose();
        }

        protected virtual TView CreateView()
        {
            // The factory result is cast back to TView after WithModel binds the game model to it.
            return (TView) SlotViewsFactory
                .Create<TView>()
                .WithModel(Params.Model);
        }

        protected virtual Flow CreatePickGameFlow()
        {
            return new Flow(StopToken, "PickGameFlow")
                .WithTask(BeginGameAsync, nameof(BeginGameAsync))
                .WithTask(RunGameAsync, nameof(RunGameAsync))
                .WithTask(EndGameAsync, nameof(EndGameAsync));
        }

        protected virtual Task BeginGameAsync()
        {
            return View.ShowBeginAsync();
        }

        protected virtual async Task RunGameAsync()
        {
            foreach (var round in View.Rounds)
            {
                // Every round starts from the game's initial amount, set before the round is shown
                // and before its controller is created.
                round.Model.InitialState.InitAmount = Params.InitAmount;

                await ToggleRoundAsync(round);
                // Checking IsControllerAlive after each await ends the loop if the controller was
                // stopped during a round animation or a child controller.
                if (!IsControllerAlive)
                    return;

                var roundController = await CreateRoundControllerAsync(round);
                if (!IsControllerAlive)
                    return;

                // A cancelled round, or one whose result is not a completed round result,
                // completes the game as cancelled, and the loop then moves on to the next round
                // view.
                if (roundController.IsCancelled || !(roundController.Result is PickGameRoundCompletedResult roundResult))
                {
                    Complete(new PickGameCanceledResult(this));
                    continue;
                }

                Results.Add(roundResult);
                // Only non-empty indicators replace the stored one, so a later round without an
                // indicator keeps an earlier round's indicator.
                if (roundResult.IndicatorData != WinIndicatorData.Empty)
                    _lastIndicatorData = roundResult.IndicatorData;

                // Rounds after the model's last playable round are never played. If no round view
                // matches it, every round view is run.
                if (round.Model == Params.Model.LastPlayableRound)
                    break;
            }
        }

        /// <summary>
        /// Shows the round on the game's view before its round controller starts.
        /// </summary>
        protected virtual Task ToggleRoundAsync(IPickGameRoundView round)
        {
            return View.ShowRoundAsync(round.Model.Index);
        }

        protected virtual async Task EndGameAsync()
        {
            // No round added a result, for example when every round was cancelled; those rounds
            // already completed the game as cancelled.
            if (Results.Count == 0)
                return;

            var lastResult = Results.Last();
            // A round result that skips the outro completes the game at once as Collect, with no
            // end screen and no share choice.
            if (lastResult is PickGameRoundCompleteWithoutOutroResult && IsControllerAlive)
            {
                await CompleteGameAsync(PickGameEndResult.Collect, lastResult);
                return;
            }

            await View.ShowEndAsync(lastResult.IsShareAvailable);

            if (IsControllerAlive)
            {
                // Waits for the first CollectButtonClicked and takes the player's choice from it.
                // If the wait ends without completing, for example through StopToken, nothing
                // further runs here.
                var endResult = await TaskUtils.OperationResultFromEvent<PickGameEndResult>(h => View.CollectButtonClicked += h,
                                                                                            h => View.CollectButtonClicked -= h,
                                                                                            StopToken);
                if (endResult.IsCompleted && IsControllerAlive)
                {
                    // Sharing is awaited first, so the game completes only after the feed post
                    // command has finished.
                    if (endResult.Result == PickGameEndResult.CollectAndShare)
                        await ShareAsync(UserSession.MappedCityId, lastResult);

                    if (IsControllerAlive)
                        await CompleteGameAsync(endResult.Result, lastResult);
                }
            }
        }

        protected virtual Task CompleteGameAsync(PickGameEndResult endResult, PickGameRoundCompletedResult lastResult)
        {
            // For example, if the last round has no indicator but an earlier round reported one,
            // that earlier indicator goes to the collector, which keeps any indicator it already
            // holds.
            if (lastResult.Result.GetWinIndicatorData() == WinIndicatorData.Empty)
                SpinWinsCollector.SetWinIndicatorDataIfNotExists(_lastIndicatorData);

            // Bonus pay counts only the coin rewards in the last round's state.
            int bonusPay = lastResult.State.GetTotalWin(PickGameRewardType.Coins);

            Complete(new PickGameCompletedResult(this, lastResult.Result, bonusPay));
            return TaskUtils.CompletedTask;
        }

        protected virtual Task<OperationResult<PickGameRoundResultBase>> CreateRoundControllerAsync(IPickGameRoundView view)
        {
            return CreateRoundControllerInternalAsync<PickGameRoundController>(view);
        }

        protected virtual Task ShareAsync(int cityId, PickGameRoundCompletedResult result)
        {
            // The feed post is taken from the last round's result actions for BragEventType. If
            // none is found, an error is logged and the game still completes.
            if (result.Result.Actions.TryGetFeedpostInfo(BragEventType, out FeedpostModel feedpost))
            {
                return FeedpostSharing.ExecuteAsync(this, feedpost);
            }

            Log.Error($"Unable to find brag info for event {BragEventType}", null);
            return TaskUtils.CompletedTask;
        }

        protected virtual ISlotSound GetPickGameMusic()
        {
            return MachineSoundModel.GetScatterMusic();
        }

        private void SwitchMusic()
        {
            // Spin and bonus music stop only when the pick game has its own music. Otherwise the
            // current music keeps playing.
            var scatter = GetPickGameMusic();
            if (!scatter.IsEmpty)
            {
                MachineSoundModel.GetSpinMusic().Stop();
                MachineSoundModel.GetBonusMusic().Stop();
                scatter.Play(true);
            }
        }

        protected async Task<OperationResult<PickGameRoundResultBase>> CreateRoundControllerInternalAsync<T>(IPickGameRoundView view)
            where T : PickGameRoundController
        {
            // Combines game-wide values with this round's model and view, so the round controller
            // can work from this one object.
            var parameters = new PickGameRoundParams
            {
                GameModel = Params.Model,
                GameView = View,
                RoundModel = view.Model,
                RoundView = view,
                InitAmount = Params.InitAmount,
                ModuleId = Params.ModuleId,
                FeedpostEventType = BragEventType,
                GameIndex = Params.GameIndex
            };

            // The round controller is created under this controller's view context, with the round
            // view's container as its parent and the same StopToken.
            var operation = await CreateControllerCommand.CreateControllerAsync<T, PickGameRoundParams>(parameters, null, ViewContext, view.Container, null, StopToken);

            // If creation does not complete, no controller runs and an empty OperationResult is
            // returned.
            if (operation.IsCompleted)
                return await CreateControllerCommand.AddAndRemoveControllerAsync<PickGameRoundResultBase>(this, operation.Result, StopToken);

            return new OperationResult<PickGameRoundResultBase>();
        }

        private static void WrapScalableNodes(AbstractNode root)
        {
            var scalableNodes = root.FindAllById<AbstractNode>("scalable_cont");

            foreach (var node in scalableNodes)
            {
                // Each matching node is taken out of its parent and placed in a new ScalableNode
                // with the same draw order, and that wrapper takes the node's place. A parent that
                // is not a ContainerNode makes this cast throw.
                var parent = (ContainerNode)node.Parent;
                parent.RemoveChild(node, ComponentRemoveMode.Remove);

                var scalable = new ScalableNode(node.Game, 0.8f, 1f, 1.3333334f, 1.5f);
                scalable.DrawOrder = node.DrawOrder;
                scalable.PositionToProjectionMidpoint();

                scalable.AddChild(node);
                parent.AddChild(scalable);
            }
        }
    }
}
