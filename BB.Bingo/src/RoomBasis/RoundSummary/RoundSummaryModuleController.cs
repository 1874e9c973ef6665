/*
 * On every player round start this controller adds one task to the end-round flow. When that task
 * runs, it reads the round's context from the shared data repository, loads the assets, and builds
 * a view that it attaches to the module's view. The state machine plays on that view, and the view
 * is then hidden and disposed. Room events are raised before the view appears, once it is shown,
 * and after it is removed. Fast-forward clicks during play write to the shared fast-forward model,
 * rescale the running state machine and notify the server for the city of the context on screen.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.FlowBuilders;
using BB.Bingo.Room.Common.ObservableRepository;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.Common.Communication.Services;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Controllers;
using Monosyne.Components;

namespace BB.Bingo.RoomBasis.RoundSummary
{
    /// <summary>
    /// On each player round start, adds the round summary step to the end-round flow: the summary
    /// view of the round's context is shown over the room, its states play, and it is hidden again.
    /// </summary>
    internal class RoundSummaryModuleController : ModuleControllerBase
    {
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBingoRoomFlowBuilder _bingoRoomFlowBuilder;
        private readonly IBingoDataObservableRepository _bingoDataObservableRepository;
        private readonly IRoundSummaryInfoProvider _roundSummaryInfoProvider;
        private readonly IRoundSummaryAssetsLoader _roundSummaryAssetsLoader;
        private readonly IRoundSummaryViewFactory _roundSummaryViewFactory;
        private readonly IRoundSummaryStateMachine _roundSummaryStateMachine;
        private readonly IRoundSummaryCommunicationService _roundSummaryCommunicationService;

        /// <summary>
        /// Set from the context each time a summary starts. OnFastButtonClicked reads it, so it
        /// names the city of the most recently shown summary, or 0 before any has been shown.
        /// </summary>
        private int _cityId;

        public RoundSummaryModuleController(
            BingoEventAggregator bingoEventAggregator,
            IBingoRoomFlowBuilder bingoRoomFlowBuilder,
            IBingoDataObservableRepository bingoDataObservableRepository,
            IRoundSummaryInfoProvider roundSummaryInfoProvider,
            IRoundSummaryAssetsLoader roundSummaryAssetsLoader,
            IRoundSummaryViewFactory roundSummaryViewFactory,
            IRoundSummaryStateMachine roundSummaryStateMachine,
            IRoundSummaryCommunicationService roundSummaryCommunicationService)
        {
            _bingoEventAggregator = bingoEventAggregator;
            _bingoRoomFlowBuilder = bingoRoomFlowBuilder;
            _bingoDataObservableRepository = bingoDataObservableRepository;
            _roundSummaryInfoProvider = roundSummaryInfoProvider;
            _roundSummaryAssetsLoader = roundSummaryAssetsLoader;
            _roundSummaryViewFactory = roundSummaryViewFactory;
            _roundSummaryStateMachine = roundSummaryStateMachine;
            _roundSummaryCommunicationService = roundSummaryCommunicationService;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // The handler is added only while the module is started. OnStop removes the same
            // delegate, so no end-round task is added after a stop.
            _bingoEventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
        }

        protected override void OnDispose()
        {
        }

        private void OnUserRoundStarting()
        {
            // A fresh task is queued on every round start. The flow builder orders it among the
            // other end-round steps by its priority. The lambda passes on only the flow's token
            // and drops the first argument.
            _bingoRoomFlowBuilder.EndRoundFlowBuilder.WithTask(
                (c, t) => ShowRoundSummaryAsync(t),
                EndRoundFlowStepPriority.ShowRoundSummary);
        }

        /// <summary>
        /// Reads the context the end-round flow put in the repository; without it nothing is shown.
        /// </summary>
        private async Task ShowRoundSummaryAsync(CancellationToken token)
        {
            // The key must match the one the context's producer stores under. If no context was
            // stored for this round, the step ends at once and no events are raised.
            if (!_bingoDataObservableRepository.TryGetValue<RoundSummaryContext>("RoundSummaryContext", out var context))
                return;

            _cityId = context.CityInfo.Id;
            // Assets are requested, and Starting is raised, before the view exists and before
            // anything is attached.
            _roundSummaryAssetsLoader.Load(context);
            _bingoEventAggregator.Room.RoundSummary.Starting.Raise();

            var view = _roundSummaryViewFactory.Create(context);
            var fastForward = _roundSummaryInfoProvider.FastForwardModel;
            // The button is set from the shared model, so a choice made in one round is still
            // shown in the next.
            view.InitializeFastForward(fastForward.ButtonType, fastForward.IsTurnedOn);
            view.FastButtonClicked += OnFastButtonClicked;
            // The view is added as the last child of the module's view. Its event subscription and
            // this attachment are both undone in the finally block below.
            ViewContext.View.AddChildAsLast(view);
            // If showing, playing or hiding throws, including through cancellation, the view is
            // still detached and disposed. In that case Completed is not raised, because it comes
            // after the finally block.
            try
            {
                await view.ShowAsync();
                _bingoEventAggregator.Room.RoundSummary.Started.Raise();
                // The state machine receives this controller, the context and the flow's token.
                // OnFastButtonClicked can change its speed while this await is pending.
                await _roundSummaryStateMachine.PlayAsync(view, this, context, token);
                await view.HideAsync();
            }
            finally
            {
                view.FastButtonClicked -= OnFastButtonClicked;
                // Removing with Dispose means a view is never reused; every round builds a new one
                // from the factory.
                ViewContext.View.RemoveChild(view, ComponentRemoveMode.Dispose);
            }

            _bingoEventAggregator.Room.RoundSummary.Completed.Raise();
        }

        /// <summary>
        /// The new fast-forward state changes the speed of the states playing and is sent to the server.
        /// </summary>
        private void OnFastButtonClicked(bool isTurnedOn)
        {
            // The model is written before CurrentSpeedScale is read, so a scale derived from the
            // model already reflects the click.
            _roundSummaryInfoProvider.FastForwardModel.IsTurnedOn = isTurnedOn;
            _roundSummaryStateMachine.SetSpeedScale(_roundSummaryInfoProvider.CurrentSpeedScale);
            // The send is not awaited, so the handler returns at once. It uses the module's
            // StopToken rather than the summary's flow token.
            _roundSummaryCommunicationService.SendFastForwardSwitchStateAsync(_cityId, isTurnedOn, StopToken);
        }
    }
}
