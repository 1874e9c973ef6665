/*
 * Builds the parameters for a round refund popup from a round's rewards and asks the popup factory
 * to create it. ExecuteAsync totals the credit rewards, gathers the collection rewards and derives
 * a display mode from which reward kinds are present. It then passes the result straight to
 * IRoundResultPopupFactory and returns that factory's task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.CityDisconnect.Popups.View;
using BB.Features.Models.Rewards;
using Core;

namespace BB.Features.CityDisconnect.Popups
{
    public class CreateRoundRefundPopupCommand : ICreateRoundRefundPopupCommand
    {
        private readonly IRoundResultPopupFactory _roundResultPopupFactory;

        public CreateRoundRefundPopupCommand(
            IRoundResultPopupFactory roundResultPopupFactory)
        {
            _roundResultPopupFactory = roundResultPopupFactory;
        }

        public Task<OperationResult<IRoundRefundPopup>> ExecuteAsync(
            IReadOnlyCollection<RewardModel> rewards,
            int cityId,
            IViewContext viewContext,
            bool isUserWaitRound,
            bool isLeftActively,
            CancellationToken token)
        {
            // Credits and collections are both taken from the same rewards, while BingoRound
            // rewards only affect Mode. For example, two Credits rewards of 50 and 30 plus one
            // FreeCollection give CreditsSum 80, one collection and Mode Credits|Collections.
            var refundParams = new RoundRefundParameters
            {
                Mode = GetPopupMode(rewards),
                CreditsSum = rewards.Where(r => r.Type == RewardType.Credits).Sum(r => r.Amount),
                CityId = cityId,
                NeedDisconnectHeader = !isLeftActively,
                NeedFooter = !isUserWaitRound,
                Collections = rewards.Where(r => r.Type == RewardType.Collection || r.Type == RewardType.FreeCollection).ToArray()
            };

            return _roundResultPopupFactory.CreateRefundPopupAsync(refundParams, viewContext, token);
        }

        /// <summary>
        /// Each reward kind that is present adds its flag with bitwise OR, so several kinds
        /// combine. An empty collection leaves the mode at Undefined.
        /// </summary>
        private RoundRefundPopupMode GetPopupMode(IReadOnlyCollection<RewardModel> rewards)
        {
            var mode = RoundRefundPopupMode.Undefined;
            var hasCredits = rewards.Any(r => r.Type == RewardType.Credits);
            var hasRound = rewards.Any(r => r.Type == RewardType.BingoRound);
            var hasCollection = rewards.Any(r => r.Type == RewardType.Collection || r.Type == RewardType.FreeCollection);

            if (hasCredits) mode |= RoundRefundPopupMode.Credits;
            if (hasRound) mode |= RoundRefundPopupMode.FreeRound;
            if (hasCollection) mode |= RoundRefundPopupMode.Collections;

            return mode;
        }
    }
}
