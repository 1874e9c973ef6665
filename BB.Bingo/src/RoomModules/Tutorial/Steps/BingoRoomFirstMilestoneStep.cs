/*
 * Waits for the player's first completed map-milestone objective, then shows a popup about it,
 * opens that milestone and finishes. ExecuteAsync subscribes to objective completion and to the
 * gift center closing, and adds a task to the end-of-round flow. It then awaits
 * _completeStepTaskSource, which is resolved either after the milestone has been opened or when
 * the context's CompleteTutorialToken is cancelled. The popup can be shown from either trigger, an
 * end of round or a gift center close, but only once an objective has been recorded in
 * _milestoneId. After the wait ends, the event handlers are detached.
 */
using BB.Assets;
using BB.Bingo.Room.Common.FlowBuilders;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.Events;
using BB.Features.MapMilestones;
using BB.Features.MapMilestones.Commands;
using BB.Features.MapMilestones.Popups;
using BB.Features.MapMilestones.Tutorials.Views;
using BB.Features.MapMilestones.Views;
using BB.Features.Tutorial.Steps;
using Core.Utils;
using Monosyne;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Tutorial.Steps
{
    /// <summary>
    /// Tutorial step that is used to notify user about map milestone tutorial when a completed first objective
    /// </summary>
    internal class BingoRoomFirstMilestoneStep : AbstractTutorialStep<IBingoRoomTutorialStepContext>, IBingoRoomFirstMilestoneStep
    {
        private readonly IOpenMapMilestoneCommand _openMapMilestoneCommand;
        private readonly IMapMilestoneEventProducer _milestoneEventProducer;
        private readonly IMarkObjectivesAsViewedCommand _markObjectivesAsViewedCommand;
        private readonly IBingoRoomFlowBuilder _bingoRoomFlowBuilder;
        private readonly GiftCenterEventAggregator _giftCenterEventAggregator;
        private readonly IMapMilestoneViewsFactory _viewsFactory;
        private readonly BB.Controllers.IOverlayFactory _overlayFactory;
        /// <summary>
        /// Its task is what ExecuteAsync awaits; once completed, any later end-of-round run does
        /// nothing.
        /// </summary>
        private TaskCompletionSource<Unit> _completeStepTaskSource;
        private IBingoRoomTutorialStepContext _context;
        /// <summary>
        /// Zero means no objective has been recorded yet.
        /// </summary>
        private int _milestoneId;

        public BingoRoomFirstMilestoneStep(TutorialStepId id, 
            IOpenMapMilestoneCommand openMapMilestoneCommand,
            IMapMilestoneEventProducer milestoneEventProducer,
            IMarkObjectivesAsViewedCommand markObjectivesAsViewedCommand,
            IBingoRoomFlowBuilder bingoRoomFlowBuilder,
            GiftCenterEventAggregator giftCenterEventAggregator,
            IMapMilestoneViewsFactory viewsFactory,
            BB.Controllers.IOverlayFactory overlayFactory) : base(id)
        {
            _openMapMilestoneCommand = openMapMilestoneCommand;
            _milestoneEventProducer = milestoneEventProducer;
            _markObjectivesAsViewedCommand = markObjectivesAsViewedCommand;
            _bingoRoomFlowBuilder = bingoRoomFlowBuilder;
            _giftCenterEventAggregator = giftCenterEventAggregator;
            _viewsFactory = viewsFactory;
            _overlayFactory = overlayFactory;
        }

        /// <summary>
        /// True once any objective completion has recorded a non-zero milestone id.
        /// </summary>
        private bool IsObjectiveCompleted => _milestoneId != default;

        public override async Task ExecuteAsync(IBingoRoomTutorialStepContext context)
        {
            _context = context;

            // Each run re-adds itself while no objective is complete, so the check repeats at the
            // end of every round until it fires.
            _bingoRoomFlowBuilder.EndRoundFlowBuilder
                .WithTask((c, t) => OnRoundCompletedAsync(), EndRoundFlowStepPriority.FirstMilestoneTutorial);

            _milestoneEventProducer.ObjectiveCompleted += OnObjectiveCompleted;
            _giftCenterEventAggregator.GiftCenterClosed.Subscribe(OnGiftCenterClosed);

            _completeStepTaskSource = new TaskCompletionSource<Unit>();

            // Cancelling the tutorial also ends the wait, so the handlers below are still
            // detached; disposing the registration stops a later cancellation from calling back.
            using (_context.CompleteTutorialToken.Register(() => _completeStepTaskSource.TrySetResult(Unit.Nothing)))
            {
                await _completeStepTaskSource.Task;
            }

            _milestoneEventProducer.ObjectiveCompleted -= OnObjectiveCompleted;
            _giftCenterEventAggregator.GiftCenterClosed.Unsubscribe(OnGiftCenterClosed);
        }

        private async void OnGiftCenterClosed(GiftCenterResult giftCenterResult)
        {
            // A gift center closed with GoBack does not show the tutorial, and neither does any
            // close before an objective is done.
            if (IsObjectiveCompleted && giftCenterResult != GiftCenterResult.GoBack)
            {
                await ShowTutorialAsync();
            }
        }

        private void OnObjectiveCompleted(int milestoneId, int objectiveId)
        {
            // Only the first milestone is kept: if objectives complete in milestone 3 and then
            // milestone 5, the popup and the map still use 3.
            if (_milestoneId == default)
            {
                _milestoneId = milestoneId;
            }
        }

        private async Task OnRoundCompletedAsync()
        {
            // The step already finished or was cancelled, so the task is not added back to the
            // flow.
            if (_completeStepTaskSource.Task.IsCompleted)
            {
                return;
            }

            if (IsObjectiveCompleted)
            {
                await ShowTutorialAsync();
            }
            else
            {
                // No objective yet, so the check is added again for the next round.
                _bingoRoomFlowBuilder.EndRoundFlowBuilder
                    .WithTask((c, t) => OnRoundCompletedAsync(), EndRoundFlowStepPriority.FirstMilestoneTutorial);
            }
        }

        private async Task ShowTutorialAsync()
        {
            var createFirstObjectivePopupResult = await _viewsFactory.CreateFirstObjectiveCompletedPopupAsync(_context.CompleteTutorialToken);
            // If the popup could not be created, nothing happens and the step keeps waiting for
            // the next trigger.
            if(createFirstObjectivePopupResult.IsCompleted)
            {
                using (var firstObjectivePopup = createFirstObjectivePopupResult.Result)
                {
                    // Holds the view context lock and a fade overlay while the popup is up; both
                    // are released when the block exits, including on cancellation.
                    using (await _context.TutorialViewContext.LockAsync(_context.CompleteTutorialToken))
                    using (_overlayFactory.Show(_context.TutorialViewContext, BB.Controllers.OverlaySettings.DefaultFadeOverlay))
                    {
                        // Objectives are marked as viewed before the popup is added to the view.
                        _markObjectivesAsViewedCommand.Execute(_milestoneId, _context.CompleteTutorialToken);

                        _context.TutorialViewContext.View.AddChildAsLast(firstObjectivePopup);
                        // Resumes on the popup's first click, or when the tutorial token is
                        // cancelled.
                        await TaskUtils.FromEventSafe(a => firstObjectivePopup.Clicked += a, a => firstObjectivePopup.Clicked -= a, _context.CompleteTutorialToken);
                        _context.TutorialViewContext.View.RemoveChild(firstObjectivePopup);
                    }
                }

                // After a cancellation, the wait in ExecuteAsync was already ended by the token
                // registration, so the map is not opened.
                if (_context.CompleteTutorialToken.IsCancellationRequested)
                {
                    return;
                }

                await _openMapMilestoneCommand.ExecuteAsync(_context.Controller, _milestoneId);
                // Ends the wait in ExecuteAsync so that the step can detach its handlers and
                // finish.
                _completeStepTaskSource.TrySetResult(Unit.Nothing);
            }
        }
    }
}
