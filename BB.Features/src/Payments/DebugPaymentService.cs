/*
 * Lets debug tooling list in-app purchases and force their fulfilment. Each public method first
 * initializes the payment service and returns an empty array if that fails. Otherwise it reads
 * purchases and subscriptions together from the purchase service. The fulfil methods then fulfil
 * matching purchases one at a time and remove matching payment-storage entries. They return the
 * fulfilled purchases plus the purchases attached to the removed entries, upcast to Purchase.
 */
using BB.Features.Payments.Commands;
using BB.Features.Payments.Models;
using InAppPurchases;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Features.Payments
{
    public class DebugPaymentService<TPurchase, TExtra> : IDebugPaymentService
        where TPurchase : Purchase
        where TExtra : class, new()
    {
        /// <summary>
        /// Fulfilment failures are logged here, not thrown.
        /// </summary>
        private readonly XLog.Logger Log = PaymentsFeature.GetLogger(nameof(DebugPaymentService<TPurchase, TExtra>));

        private readonly IPaymentService _paymentService;
        private readonly IPurchaseService<TPurchase, TExtra> _purchaseService;
        private readonly IPaymentStorage<TPurchase, TExtra> _storage;

        public DebugPaymentService(
            IPaymentService paymentService,
            IPurchaseService<TPurchase, TExtra> purchaseService,
            IPaymentStorage<TPurchase, TExtra> storage)
        {
            _paymentService = paymentService;
            _purchaseService = purchaseService;
            _storage = storage;
        }

        public async Task<Purchase[]> ListAsync()
        {
            if (!await _paymentService.Initialize())
            {
                return Array.Empty<Purchase>();
            }

            return (await ListInternalAsync()).Cast<Purchase>().ToArray();
        }

        public async Task<Purchase[]> FulfillAsync(string productName)
        {
            if (!await _paymentService.Initialize())
            {
                return Array.Empty<Purchase>();
            }

            var purchases = await ListInternalAsync();
            // Matching uses exact, case-sensitive string equality; ToList makes the result
            // growable so stored purchases can be appended below.
            var toFulfill = purchases.Where(p => p.ProductName == productName).ToList();

            foreach (var purchase in toFulfill)
            {
                await FulfillInternalAsync(purchase);
            }

            // When productName is null, entries with no purchase also match through the
            // null-conditional and are removed, but nothing is added to the result for them.
            foreach (var payment in _storage.GetAll().Where(p => p.Purchase?.ProductName == productName))
            {
                _storage.Remove(payment);
                if(payment.Purchase != null)
                {
                    toFulfill.Add(payment.Purchase);
                }
            }

            return toFulfill.Cast<Purchase>().ToArray();
        }
        
        public async Task<Purchase[]> FulfillAllAsync()
        {
            if (!await _paymentService.Initialize())
            {
                return Array.Empty<Purchase>();
            }

            var purchases = await ListInternalAsync();
            var toFulfill = purchases.ToList();

            foreach (var purchase in toFulfill)
            {
                await FulfillInternalAsync(purchase);
            }

            // Unlike FulfillAsync, every storage entry is removed; entries without a purchase are
            // simply left out of the result.
            foreach (var payment in _storage.GetAll())
            {
                _storage.Remove(payment);
                if(payment.Purchase != null)
                {
                    toFulfill.Add(payment.Purchase);
                }
            }

            return toFulfill.Cast<Purchase>().ToArray();
        }

        /// <summary>
        /// Purchases come first and subscriptions after them in the joined array.
        /// </summary>
        private async Task<TPurchase[]> ListInternalAsync()
        {
            var purchases = await _purchaseService.GetPurchases(false);
            var subscriptions = await _purchaseService.GetSubscriptions();
            return purchases.Concat(subscriptions).ToArray();
        }

        /// <summary>
        /// Both a false result and a thrown exception are only logged, so one failing purchase does
        /// not stop the loop over the rest.
        /// </summary>
        private async Task FulfillInternalAsync(TPurchase purchase)
        {
            try
            {
                if (!await _purchaseService.Fulfill(purchase, false))
                {
                    Log.Error($"Failed to fulfill purchase {purchase}.", null);
                }
            }
            catch (Exception e)
            {
                Log.Error($"Failed to fulfill purchase {purchase}", e);
            }
        }
    }
}
