/*
 * Runs the history rack in the room. When the room basis is activated, it creates the balls rack
 * controller as a child, and also the collection rack controller if collection mechanics are
 * inactive. While started, it listens for room requests to show either rack. On each request it
 * raises the rack with the animator and tells the server which rack is visible. OnStop removes the
 * subscriptions made in OnStart, using the same handlers.
 */
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.CollectionMechanics.CollectionRack.Cards;
using BB.Bingo.RoomModules.CollectionMechanics.Common;
using BB.Bingo.RoomModules.HistoryRack.Common;
using BB.Bingo.RoomModules.HistoryRack.Common.Communication.Services;
using BB.Bingo.RoomModules.HistoryRack.Balls;
using BB.Commands;
using BB.Controllers;

namespace BB.Bingo.RoomModules.HistoryRack
{
    internal class HistoryRackModuleController : ModuleControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IHistoryRackAnimator _historyRackAnimator;
        private readonly IHistoryRackCommunicationService _communicationService;
        private readonly ICollectionMechanicsInfoProvider _collectionMechanicsInfoProvider;

        public HistoryRackModuleController(
            ICreateControllerCommand createControllerCommand,
            BingoEventAggregator eventAggregator,
            IHistoryRackAnimator historyRackAnimator,
            IHistoryRackCommunicationService communicationService,
            ICollectionMechanicsInfoProvider collectionMechanicsInfoProvider)
        {
            _createControllerCommand = createControllerCommand;
            _eventAggregator = eventAggregator;
            _historyRackAnimator = historyRackAnimator;
            _communicationService = communicationService;
            _collectionMechanicsInfoProvider = collectionMechanicsInfoProvider;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _eventAggregator.Room.OnShowCardsRack.Subscribe(OnShowCollectionRack);
            _eventAggregator.Room.OnShowBallsRack.Subscribe(OnShowBallsRack);
        }

        protected override void OnStop()
        {
            // These are the same method groups passed in OnStart, so after a stop this controller
            // no longer reacts to show requests.
            _eventAggregator.Room.OnShowCardsRack.Unsubscribe(OnShowCollectionRack);
            _eventAggregator.Room.OnShowBallsRack.Unsubscribe(OnShowBallsRack);
        }

        protected override void OnDispose()
        {
        }

        protected override bool HandleEvent(IEvent e)
        {
            // The child rack controllers are created on this event, not in OnStart, and the event
            // is still passed to the base handler afterwards.
            if (e is RoomBasisWasActivated)
            {
                ActivateBallsRack();
                ActivateCardsRack();
            }

            return base.HandleEvent(e);
        }

        private void ActivateCardsRack()
        {
            // The collection rack is added only when collection mechanics are not active;
            // otherwise this controller adds no collection rack.
            if (!_collectionMechanicsInfoProvider.IsActive)
            {
                _createControllerCommand.CreateAndAddController<CollectionRackController>(this, null, ViewContext, Canvas);
            }
        }

        private void ActivateBallsRack()
        {
            _createControllerCommand.CreateAndAddController<BallsRackController>(this, null, ViewContext, Canvas);
        }

        private void OnShowCollectionRack()
        {
            ShowRack(Common.Models.HistoryRackType.CollectionRack);
        }

        private void OnShowBallsRack()
        {
            ShowRack(Common.Models.HistoryRackType.BallsRack);
        }

        private void ShowRack(Common.Models.HistoryRackType rackType)
        {
            // The rack is raised before the state is reported. A balls request sends (true, false)
            // and a collection request sends (false, true), so exactly one flag is true.
            _historyRackAnimator.MoveUpHistoryRack();
            _communicationService.SendHistoryRackState(
                rackType == Common.Models.HistoryRackType.BallsRack, 
                rackType == Common.Models.HistoryRackType.CollectionRack);
        }
    }
}
