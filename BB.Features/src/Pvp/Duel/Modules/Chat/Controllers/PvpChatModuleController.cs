/*
 * Adds the duel chat to the duel flow. When a duel starts loading, it adds a countdown step that
 * creates the user and opponent chat controllers as its children, and a finished step that removes
 * them. The two fields keep those children from the countdown step until the finished step. The
 * message subscription is returned to the base class through SubscribeForMessages.
 */
using System;
using BB.Commands;
using BB.Controllers;
using BB.EventBus;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Controllers.Events;
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Flow;
using BB.Utils;

namespace BB.Features.Pvp.Duel.Modules.Chat.Controllers
{
    internal class PvpChatModuleController : PvpModuleController<IPvpChatModuleInfoProvider>
    {
        private readonly IPvpDuelEventBus _duelEventBus;
        private readonly IPvpDuelFlowBuilder _duelFlowBuilder;
        private readonly ICreateControllerCommand _createControllerCommand;

        /// <summary>
        /// AddChat sets these and RemoveChat reads them, so they stay alive from the countdown
        /// until the duel has finished.
        /// </summary>
        private PvpUserChatController _userChatController;
        private PvpOpponentChatController _opponentChatController;

        public PvpChatModuleController(IPvpAssetsLoader assetsLoader, 
            IPvpChatModuleInfoProvider infoProvider, 
            IPvpDuelEventBus duelEventBus,
            IPvpDuelFlowBuilder duelFlowBuilder,
            ICreateControllerCommand createControllerCommand) : base(assetsLoader, infoProvider)
        {
            _duelEventBus = duelEventBus;
            _duelFlowBuilder = duelFlowBuilder;
            _createControllerCommand = createControllerCommand;
        }

        /// <summary>
        /// The only message this controller handles is the duel-loading event, and its subscription
        /// is handed back to the base class.
        /// </summary>
        protected override IDisposable[] SubscribeForMessages()
        {
            return new[]
            {
                _duelEventBus.SubscribeCallback<PvpDuelLoadingEvent>(OnDuelLoading)
            };
        }

        /// <summary>
        /// The steps are registered while a duel loads, so they join the flows being built at that
        /// moment. The priority values decide where they run among the other steps of the same
        /// flows.
        /// </summary>
        private void OnDuelLoading(PvpDuelLoadingEvent @event)
        {
            _duelFlowBuilder.DuelCountdownFlowBuilder
                .WithVoid(AddChat, PvpDuelCountdownFlowStepPriority.AddChat);

            _duelFlowBuilder.DuelFinishedFlowStepBuilder
                .WithVoid(RemoveChat, PvpDuelFinishedFlowStepPriority.RemoveChat);
        }

        /// <summary>
        /// Runs synchronously as a countdown step. Both chat controllers are created with this
        /// controller as their parent, so each can be removed through it later.
        /// </summary>
        private void AddChat(PvpDuelFlowContext context, System.Threading.CancellationToken token)
        {
            _userChatController = _createControllerCommand.CreateAndAddController<PvpUserChatController>(this);
            _opponentChatController = _createControllerCommand.CreateAndAddController<PvpOpponentChatController>(this);
        }

        /// <summary>
        /// Runs as a duel-finished step and removes the children that AddChat created.
        /// </summary>
        private void RemoveChat(PvpDuelFlowContext context, System.Threading.CancellationToken token)
        {
            this.RemoveIfNotNull(_userChatController);
            this.RemoveIfNotNull(_opponentChatController);
        }
    }
}
