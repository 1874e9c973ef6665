/*
 * Handles the quest-complete API call by reusing the generic API-call handler with
 * QuestRedemptionResponse as the response type, sending through the given conveyor and server
 * session.
 */
using BB.Features.Communication;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Components.Model;
using System;
using ApiCommunication.API.Infra.Conveyor;

namespace BB.Features.Quests.Features
{
    internal class QuestCompleteApiCallActionHandler :
        ApiCallActionHandler<QuestRedemptionResponse>,
        IQuestCompleteApiCallActionHandler
    {
        public QuestCompleteApiCallActionHandler(
            IRequestConveyor conveyor,
            ServerSession serverSession,
            Func<INetworkExecutionStrategyBuilder> networkExecutionFactory)
            : base(conveyor, serverSession, networkExecutionFactory)
        {
        }

        /// <summary>
        /// False leaves the context open when handling completes; the quest-complete controller
        /// closes its own popup in OnActionResult.
        /// </summary>
        protected override bool CloseContextAfterHandlingCompleted => false;
    }
}
