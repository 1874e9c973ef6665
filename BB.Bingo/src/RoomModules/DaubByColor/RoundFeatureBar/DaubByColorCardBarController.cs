/*
 * Plays the Daub By Color effects for one bingo card. OnStart creates a queue bound to the stop
 * token and subscribes to three communication events. Each handler keeps only this card's entries,
 * skips empty results, and queues its animation. It then raises the matching aggregator event if
 * the controller is still alive. OnStop removes the handlers, so later events reach nothing.
 */
using System.Linq;
using BB.Bingo.Common.Utils;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomModules.DaubByColor.Common;
using BB.Bingo.RoomModules.DaubByColor.Common.Communication.Services;
using BB.Bingo.RoomModules.DaubByColor.Common.Models;
using BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar.Views;
using BB.Controllers;

namespace BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar
{
    /// <summary>
    /// The daub-by-colour effects on one card: the creature's daubs, the modifiers a released
    /// creature throws and the modifiers the server releases, played one after another. Each one
    /// reports on DaubByColorEventAggregator when it lands, which the side bar waits for.
    /// </summary>
    internal class DaubByColorCardBarController : ControllerBase
    {
        public class Parameters
        {
            public readonly IBingoCard Card;
            public readonly IDaubByColorRoundSideBarView SideBarView;

            public Parameters(IBingoCard card, IDaubByColorRoundSideBarView sideBarView)
            {
                Card = card;
                SideBarView = sideBarView;
            }
        }

        private readonly IBingoCard _card;
        private readonly IDaubByColorRoundSideBarView _sideBarView;
        private readonly IDaubByColorCommunicationService _communicationService;
        private readonly IDaubByColorAnimator _animator;
        private readonly DaubByColorEventAggregator _eventAggregator;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        /// <summary>
        /// Created in OnStart rather than the constructor because it needs StopToken; handlers are
        /// subscribed only after it exists, so they never see it null.
        /// </summary>
        private ActionsExecutionQueue _actionsQueue;

        public DaubByColorCardBarController(Parameters parameters, IDaubByColorCommunicationService communicationService,
            IDaubByColorAnimator animator, DaubByColorEventAggregator eventAggregator, IBffModuleInfoProvider bffModuleInfoProvider)
        {
            _card = parameters.Card;
            _sideBarView = parameters.SideBarView;
            _communicationService = communicationService;
            _animator = animator;
            _eventAggregator = eventAggregator;
            _bffModuleInfoProvider = bffModuleInfoProvider;
        }

        public override bool HasFastInitialization => true;

        /// <summary>
        /// Initialization has nothing to do; all setup waits for OnStart.
        /// </summary>
        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _actionsQueue = new ActionsExecutionQueue(StopToken);
            _communicationService.CreatureProgressReceived += OnCreatureProgressReceived;
            _communicationService.CreatureReleaseReceived += OnCreatureReleaseReceived;
            _communicationService.ModifierReleaseReceived += OnModifierReleaseReceived;
        }

        protected override void OnStop()
        {
            _communicationService.CreatureProgressReceived -= OnCreatureProgressReceived;
            _communicationService.CreatureReleaseReceived -= OnCreatureReleaseReceived;
            _communicationService.ModifierReleaseReceived -= OnModifierReleaseReceived;
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Async void because it is an event handler; the service that raises the event does not
        /// wait for the animation.
        /// </summary>
        private async void OnCreatureProgressReceived(DaubByColorCreatureProgressModel progressModel)
        {
            // A message may hold cells of several cards, and null is read as none. Keeping only
            // this card's cells stops one card from animating another's daubs. Example: daubs on
            // cards 1, 2, 1 leave two entries for card 1.
            var daubs = (progressModel.DaubedCells ?? new DaubByColorDaubModel[0]).Where(d => d.Cell.CardId == _card.Id).ToArray();
            if (daubs.Length == 0)
            {
                return;
            }

            // Each animation waits for the ones queued before it on this card, so progress, throws
            // and releases play in arrival order.
            await _actionsQueue.EnqueueAndExecuteAsync(() => _animator.ShowDaubAnimAsync(progressModel.CreatureTypeId,
                progressModel.CreatureId, daubs, _sideBarView, _card, StopToken));
            // This check keeps the aggregator silent once the controller is no longer alive, even
            // if the animation has finished.
            if (IsControllerAlive)
            {
                // The side bar receives the creature id once per message that touched this card,
                // not once per daub.
                _eventAggregator.DaubArrived.Raise(progressModel.CreatureId);
            }
        }

        private async void OnCreatureReleaseReceived(DaubByColorCreatureReleaseModel releaseModel)
        {
            var modifiers = (releaseModel.ModifiedCells ?? new DaubByColorModifierModel[0]).Where(m => m.ModifierCell.CardId == _card.Id).ToArray();
            if (modifiers.Length == 0)
            {
                return;
            }

            await _actionsQueue.EnqueueAndExecuteAsync(() => _animator.ShowThrowEffectAsync(releaseModel.CreatureTypeId,
                releaseModel.CreatureId, modifiers, _sideBarView, _card, _bffModuleInfoProvider.SelectedModeIndex, StopToken));
            if (IsControllerAlive)
            {
                foreach (var modifier in modifiers)
                {
                    // One EffectArrived is raised per modifier on this card, after the whole throw
                    // animation has finished.
                    _eventAggregator.EffectArrived.Raise(modifier);
                }
            }
        }

        private async void OnModifierReleaseReceived(DaubByColorReleasedModifiersModel releasedModel)
        {
            var released = (releasedModel.ReleasedModifiers ?? new DaubByColorReleasedModifierModel[0]).Where(r => r.ModifierCell.CardId == _card.Id).ToArray();
            if (released.Length == 0)
            {
                return;
            }

            await _actionsQueue.EnqueueAndExecuteAsync(() => _animator.ShowReleaseEffectAsync(released, _card, StopToken));
            if (IsControllerAlive)
            {
                // Every affected cell of each release is raised, and a null AffectedCells
                // contributes none. Example: two releases with 3 and 0 cells raise three events.
                foreach (var cell in released.SelectMany(r => r.AffectedCells ?? new DaubByColorDaubedCellModel[0]))
                {
                    _eventAggregator.EffectReleased.Raise(cell);
                }
            }
        }
    }
}
