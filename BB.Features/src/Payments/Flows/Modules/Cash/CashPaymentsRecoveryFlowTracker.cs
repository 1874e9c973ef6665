/*
 * Connects cash recovery to the generic recovery tracker, turning each recovered payment extra
 * into a ticket raised through Recovered. Start subscribes to the recovery service before
 * triggering it, so a recovery finished by that first trigger still reaches OnRecovered. Stop only
 * unsubscribes. Under the new cash flow the ticket comes from the builder attached to the extra;
 * otherwise it is rebuilt from the extra's older transient data.
 */
using System;
using System.Linq;
using System.Threading;
using BB.Features.Models.Rewards;
using BB.Features.Payments.Flows.Basis;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using BB.Features.Payments.Flows.Modules.Cash.Core.Recovery;
using BB.Features.Payments.Flows.Modules.Cash.Models;
using BB.Features.Payments.Flows.Modules.Cash.Utils;
using BB.Features.Payments.Models;
using BB.Features.Rewards;
using BB.Utils;
using Core.Utils;

namespace BB.Features.Payments.Flows.Modules.Cash
{
    internal class CashPaymentsRecoveryFlowTracker : IPaymentsRecoveryFlowTracker
    {
        private readonly IPaymentsSettings _paymentsSettings;
        private readonly ICashRecoveryService _cashRecoveryService;
        private readonly IRewardsManager _rewardsManager;

        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event Action<PaymentTicket> Recovered = _ => { };

        public CashPaymentsRecoveryFlowTracker(IPaymentsSettings paymentsSettings,
            ICashRecoveryService cashRecoveryService, IRewardsManager rewardsManager)
        {
            _paymentsSettings = paymentsSettings;
            _cashRecoveryService = cashRecoveryService;
            _rewardsManager = rewardsManager;
        }

        public void Start(CancellationToken token)
        {
            _cashRecoveryService.Recovered += OnRecovered;
            _cashRecoveryService.Trigger("CashPaymentsRecoveryFlowTracker.Start", token);
        }

        public void Trigger(CancellationToken token)
        {
            _cashRecoveryService.Trigger("CashPaymentsRecoveryFlowTracker.Trigger", token);
        }

        public void Stop()
        {
            _cashRecoveryService.Recovered -= OnRecovered;
        }
        
        private void OnRecovered(PaymentExtra extra)
        {
            if (_paymentsSettings.UseNewCashPaymentFlow)
            {
                // Requires extra.PaymentTicketBuilder to be set, which the buy command does before
                // purchasing.
                Recovered(extra.PaymentTicketBuilder.Build());
            }
            else
            {
                var product = CashPaymentTicketBuilder.CreateFrom(extra).Product;
                // Rewards are the rewards manager's entries whose GroupId matches the stored group
                // id. Without a group id the ticket is still completed, with no rewards.
                var rewards = extra.TransientOld.HasRewardsGroupId
                    ? _rewardsManager.List().Where(r => r.GroupId == extra.TransientOld.RewardsGroupId).ToArray()
                    : Array<RewardModel>.Empty;
                var ticket = CashPaymentTicket.CreateCompleted(product, extra.TransientOld.FirstPurchase, rewards);
                Recovered(ticket);
            }
        }
    }
}
