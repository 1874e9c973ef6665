/*
 * Drives in-app payments from request to result using a purchase service, a payment factory, local
 * payment storage, a verifier and an observer. Buy first checks that the product is not left
 * unfulfilled, then purchases, stores, verifies, fulfils and raises Purchased or PurchaseFailed.
 * Recovery matches the store's purchases and subscriptions against stored payments, creates
 * payments for unknown ones, then verifies and fulfils each again. Storage carries a purchased but
 * unverified payment across runs: a final verdict removes it, and any other verdict keeps it. Each
 * flow captures its payment in the shared PaymentContext and releases it when done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;
using XLog;

namespace InAppPurchases
{
    public class PaymentService<TPurchase, TExtra> : IPaymentService<TExtra>, IPaymentService, IDisposable
        where TPurchase : Purchase
        where TExtra : class, new()
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("Payments");
        private readonly PaymentContext<TPurchase, TExtra> _paymentContext;
        private readonly IPurchaseService<TPurchase, TExtra> _purchaseService;
        private readonly IPaymentFactory<TPurchase, TExtra> _paymentFactory;
        private readonly IPaymentStorage<TPurchase, TExtra> _paymentStorage;
        private readonly IPaymentVerifier<TPurchase, TExtra> _paymentVerifier;
        private readonly IPaymentObserver<TPurchase, TExtra> _paymentObserver;
        /// <summary>
        /// Initialize caches this so every caller awaits the same task. It is never reset, so a
        /// completed false result stays cached.
        /// </summary>
        private Task<bool> _initializeTask;

        /// <summary>
        /// Each event starts with an empty handler, so raising it needs no null check when nobody
        /// subscribed. RequestingRecovery gets true after a main-flow verification ends retryable,
        /// and false when the store restores a purchase.
        /// </summary>
        public event RequestingRecoveryDelegate RequestingRecovery = delegate(bool p) { };
        public event Action<IPayment<TExtra>> Purchased = delegate(IPayment<TExtra> p) { };
        public event Action<IPayment<TExtra>> PurchaseFailed = delegate(IPayment<TExtra> p) { };
        public event Action<IPayment<TExtra>> PurchaseRecoveryStarted = delegate(IPayment<TExtra> p) { };
        public event Action<IPayment<TExtra>> PurchaseRecovered = delegate(IPayment<TExtra> p) { };
        public event Action<IPayment<TExtra>> PurchaseRecoverFailed = delegate(IPayment<TExtra> p) { };
        public event Action<string> PurchaseRequested = delegate(string p) { };

        public PaymentService(
            IPurchaseService<TPurchase, TExtra> purchaseService,
            PaymentContext<TPurchase, TExtra> paymentContext,
            IPaymentFactory<TPurchase, TExtra> paymentFactory,
            IPaymentStorage<TPurchase, TExtra> paymentStorage,
            IPaymentVerifier<TPurchase, TExtra> paymentVerifier,
            IPaymentObserver<TPurchase, TExtra> paymentObserver)
        {
            _paymentContext = paymentContext;
            _purchaseService = purchaseService;
            _paymentFactory = paymentFactory;
            _paymentStorage = paymentStorage;
            _paymentVerifier = paymentVerifier;
            _paymentObserver = paymentObserver;

            // The purchase service holds these handlers, and so this service, until Dispose
            // removes them.
            _purchaseService.PurchaseRestored += OnPurchaseRestored;
            _purchaseService.PurchaseRequested += OnPurchaseRequested;
        }

        public PurchaseType PurchaseType
        {
            get { return _purchaseService.PurchaseType; }
        }

        public bool CanMakePayments
        {
            get { return _purchaseService.CanMakePayments; }
        }

        /// <summary>
        /// The ?? starts initialization only once: the first call stores the task, and later calls
        /// get that same task whether it is pending, has succeeded or has returned false.
        /// </summary>
        public Task<bool> Initialize()
        {
            // ReSharper disable once AssignNullToNotNullAttribute
            // ReSharper disable once HeapView.BoxingAllocation
            return _initializeTask = _initializeTask ?? _purchaseService.Initialize();
        }

        public Task<IPayment<TExtra>> Buy(string productName, TExtra extra)
        {
            // Both public buy methods share the private overload and differ only in which purchase
            // service call produces the TPurchase.
            return Buy(productName, extra, p => _purchaseService.Purchase(p.ProductName, p.Extra));
        }

        public Task<IPayment<TExtra>> BuyPending(string productName, TExtra extra)
        {
            return Buy(productName, extra, p => _purchaseService.ProcessPendingPurchase(p.ProductName, p.Extra));
        }

        public IEnumerable<string> GetPendingPurchases()
        {
            return _purchaseService.GetPendingPurchases();
        }

        /// <summary>
        /// Creates the payment before anything else, so a result object exists even if every later
        /// step fails. The steps catch their own exceptions and record them on the payment, and
        /// this same object is returned.
        /// </summary>
        private async Task<IPayment<TExtra>> Buy(string productName, TExtra extra, Func<Payment<TPurchase, TExtra>, Task<TPurchase>> purchaseFunc)
        {
            var payment = _paymentFactory.Create(productName, extra);

            // A false initialization is only logged, and breaks into an attached debugger; the
            // purchase still goes ahead.
            if (!await Initialize())
            {
                Log.Info("Initialization failed.");
                if (Debugger.IsAttached)
                    Debugger.Break();
            }

            // The finally clears the main-flow slot even if RunMainFlow throws, so the context is
            // not left holding a finished payment.
            _paymentContext.CaptureMainFlow(payment);
            try
            {
                await RunMainFlow(payment, purchaseFunc);
            }
            finally
            {
                _paymentContext.ReleaseMainFlow();
            }

            return payment;
        }

        /// <summary>
        /// Recovers one product on demand: fetches the store's purchases, reconciles them with
        /// storage, then takes the first payment for productName that passes condition, or the
        /// first one when condition is null.
        /// </summary>
        public async Task<IPayment<TExtra>> Recover(string productName, Func<IPayment<TExtra>, bool> condition)
        {
            if (!await Initialize())
            {
                Log.Info("Initialization failed.");
                if (Debugger.IsAttached)
                    Debugger.Break();
            }

            var purchases = await _purchaseService.GetPurchases(true);

            Log.Info($"Found {purchases.Count} unfulfilled purchases.");

            // GetPaymentsForRecovery runs in full before the product filter applies: it drops
            // stale subscriptions and stores a new payment for each unknown store purchase,
            // whatever its product.
            var payments = GetPaymentsForRecovery(purchases).Where(p => p.ProductName == productName);
            var payment = condition != null ?
                payments.FirstOrDefault(p => condition(p)) :
                payments.FirstOrDefault();

            if (payment != null)
            {
                Log.Info($"Found unfulfilled payment [ProductName = {productName}]");

                payment.IsRecovery = true;

                _paymentContext.CaptureRecoveryFlow(payment);
                try
                {
                    await RunRecoveryFlow(payment);
                }
                finally
                {
                    _paymentContext.ReleaseRecoveryFlow();
                }
            }
            else
            {
                // This should never happen.
                Log.Error($"Payment for recovery not found [ProductName = {productName}]");
                // Return stub payment object
                payment = _paymentFactory.Create(productName, default(TPurchase));
                // With no match, a fresh payment with a null purchase is returned and flagged as
                // recovery; it never goes through RunRecoveryFlow.
                payment.IsRecovery = true;
            }

            return payment;
        }

        public async Task<ProductAvailabilityResult> IsAvailable(string productName)
        {
            // Folds the outcome into one value. StoreNotInitialized means Initialize returned
            // false, and Failed means the check threw. Otherwise the check's boolean gives
            // Available or NotAvailable.
            ProductAvailabilityResult result;
            if (!await Initialize())
            {
                Log.Info("Initialization failed.");
                if (Debugger.IsAttached)
                    Debugger.Break();

                result = ProductAvailabilityResult.StoreNotInitialized;
            }
            else
            {
                try
                {
                    result = await _purchaseService.IsAvailable(productName) ?
                            ProductAvailabilityResult.Available :
                            ProductAvailabilityResult.NotAvailable;
                }
                catch (Exception e)
                {
                    Log.Warn($"Failed to check product[{productName}] availability", e);
                    result = ProductAvailabilityResult.Failed;
                }
            }

            Log.Info($"Product[{productName}] availability result[{result}]");

            return result;
        }

        public IEnumerable<TExtra> GetExtras(string productName)
        {
            // Reads extras only from payments still in local storage, not from the store. These
            // are purchased payments that no final verdict has removed yet, plus verified
            // subscriptions.
            return _paymentStorage.GetAll().Where(p => p.ProductName == productName).Select(p => p.Extra);
        }

        /// <summary>
        /// The list comes from GetPaymentsForRecovery, so stored payments with no matching store
        /// item also enter the recovery loop, along with every store purchase and subscription.
        /// </summary>
        public Task<bool> RunRecovery(CancellationToken token)
        {
            return RunRecovery(token, async () =>
            {
                var purchases = await GetPurchasesAndSubscriptions();

                Log.Info($"Found {purchases.Count} unfulfilled purchases and subscriptions to recover.");

                return GetPaymentsForRecovery(purchases);
            });
        }

        public Task<bool> RunRecovery(string productName, CancellationToken token)
        {
            return RunRecovery(token, async () =>
            {
                // Only this product's store items are reconciled. GetPaymentsForPurchases returns
                // just the matched or newly created payments and removes no stale subscriptions.
                var purchases = (await GetPurchasesAndSubscriptions()).Where(p => p.ProductName == productName).ToArray();

                return GetPaymentsForPurchases(purchases);
            });
        }

        public void Dispose()
        {
            _purchaseService.PurchaseRestored -= OnPurchaseRestored;
            _purchaseService.PurchaseRequested -= OnPurchaseRequested;
        }

        /// <summary>
        /// Each step records its outcome on the payment, and the checks after it decide whether to
        /// go on, fail early or finish.
        /// </summary>
        private async Task RunMainFlow(Payment<TPurchase, TExtra> payment, Func<Payment<TPurchase, TExtra>, Task<TPurchase>> purchaseFunc)
        {
            // An unfulfilled earlier purchase of this product sets Error and ends the flow before
            // any new purchase starts. A failed check only adds a warning, and the flow goes on.
            await EnsureProductFulfilled(payment);
            if (payment.Error != PaymentError.None)
            {
                PurchaseFailed(payment);
                return;
            }

            await Purchase(payment, purchaseFunc);

            // Purchase records errors instead of throwing, so failure shows up here as a missing
            // purchase or any status other than Purchased.
            if (payment.Purchase == null || payment.Purchase.Status != PurchaseStatus.Purchased)
            {
                PurchaseFailed(payment);
                return;
            }

            _paymentObserver.OnPaymentInProcess(payment);

            // By the time Verify returns, it has already removed or updated the stored payment, so
            // storage matches the verdict before Fulfill runs.
            await Verify(payment);

            if (payment.VerifyStatus == VerifyStatus.Verified)
            {
                await Fulfill(payment, false);

                Purchased(payment);
            }
            else if (payment.VerifyStatus == VerifyStatus.Unrecoverable)
            {
                // Unrecoverable payments still go through Fulfill but are reported as failed.
                await Fulfill(payment, false);

                PurchaseFailed(payment);
            }
            else
            {
                // Any other status, such as NeedRetry after a verifier exception, leaves the
                // payment stored so a later RunRecovery can verify it again.
                PurchaseFailed(payment);
                // Listen to RequestingRecovery event and call RunRecovery when you're ready
                RequestingRecovery(true);
            }

            // Only payments that reach verification get OnPaymentResult; the early returns above
            // skip both observer calls.
            _paymentObserver.OnPaymentResult(payment);
        }

        /// <summary>
        /// Retries verification and fulfilment for one payment found during recovery. Unlike the
        /// main flow it never purchases, and it raises no event when verification stays retryable.
        /// </summary>
        private async Task RunRecoveryFlow(Payment<TPurchase, TExtra> payment)
        {
            // ITunesStore returns only active subscriptions. Another case is that we already 
            // have verified and fulfilled subscription. So we can just skip every other 
            // call to validation servers.
            if (payment.Purchase.SkuType == SkuType.Subscription && 
                payment.VerifyStatus == VerifyStatus.Verified)
                return;

            // Any status other than Purchased skips verification entirely, and the payment keeps
            // its current VerifyStatus.
            if (payment.Purchase.Status != PurchaseStatus.Purchased)
            {
                Log.Debug($"Skip recovery for [ProductName = '{payment.ProductName}'], " +
                          $"[PurchaseStatus = '{payment.Purchase.Status}'.");
                return;
            }

            Log.Info($"Recovery flow started [ProductName = '{payment.ProductName}'].");

            PurchaseRecoveryStarted(payment);

            // Errors from an earlier attempt are cleared so the result reflects only this run;
            // warnings are kept.
            payment.Error = PaymentError.None;
            payment.ErrorDescription = null;

            _paymentObserver.OnPaymentInProcess(payment);

            await Verify(payment);

            if (payment.VerifyStatus == VerifyStatus.Verified)
            {
                await Fulfill(payment, true);

                PurchaseRecovered(payment);
            }
            else if (payment.VerifyStatus == VerifyStatus.Unrecoverable)
            {
                await Fulfill(payment, true);

                PurchaseRecoverFailed(payment);
            }

            _paymentObserver.OnPaymentResult(payment);

            Log.Info($"Recovery flow completed [ProductName = '{payment.ProductName}'].");
        }

        /// <summary>
        /// Merges one-time purchases and subscriptions into one list, purchases first, with
        /// capacity set up front for both.
        /// </summary>
        private async Task<IList<TPurchase>> GetPurchasesAndSubscriptions()
        {
            var purchases = await _purchaseService.GetPurchases(true);

            var subscriptions = await _purchaseService.GetSubscriptions();
            var purchasesAndSubscriptions = new List<TPurchase>(purchases.Count + subscriptions.Count);

            purchasesAndSubscriptions.AddRange(purchases);
            purchasesAndSubscriptions.AddRange(subscriptions);

            return purchasesAndSubscriptions;
        }

        /// <summary>
        /// A restored purchase only raises RequestingRecovery(false); reconciling it waits until
        /// the host calls RunRecovery.
        /// </summary>
        private void OnPurchaseRestored(TPurchase purchase)
        {
            Log.Info($"Purchase restored [{purchase}].");

            RequestingRecovery(false);
        }

        private void OnPurchaseRequested(string productName)
        {
            Log.Info($"Purchase requestred [{productName}].");
            PurchaseRequested(productName);
        }

        /// <summary>
        /// Holds the loop shared by both RunRecovery overloads, and the result tells the caller
        /// whether to try again. For example, payments that end Verified, NeedRetry and
        /// Unrecoverable give true because of the middle one.
        /// </summary>
        private async Task<bool> RunRecovery(CancellationToken token, Func<Task<IReadOnlyList<Payment<TPurchase, TExtra>>>> getPaymentsFunc)
        {
            if (!await Initialize())
            {
                Log.Info("Initialization failed. Skipping recovery flow.");
                if (Debugger.IsAttached)
                    Debugger.Break();

                return false;
            }

            var payments = await getPaymentsFunc();
            var retry = false;

            foreach (var payment in payments)
            {
                // Cancellation is checked only between payments, so a payment already in its flow
                // finishes before OperationCanceledException is thrown.
                token.ThrowIfCancellationRequested();

                payment.IsRecovery = true;

                _paymentContext.CaptureRecoveryFlow(payment);
                try
                {
                    await RunRecoveryFlow(payment);
                }
                finally
                {
                    _paymentContext.ReleaseRecoveryFlow();
                }

                // Skipped payments keep the VerifyStatus they had, so a stored payment that is not
                // Purchased and has a non-final status also makes this true.
                retry |= payment.VerifyStatus != VerifyStatus.Verified && payment.VerifyStatus != VerifyStatus.Unrecoverable;
            }

            Log.Info("Recovery flow completed.");

            return retry;
        }

        /// <summary>
        /// Reconciles the store's items with storage in two passes, matching by product name and
        /// IsSame. Returns every stored payment plus the newly created ones.
        /// </summary>
        private IReadOnlyList<Payment<TPurchase, TExtra>> GetPaymentsForRecovery(IEnumerable<TPurchase> purchases)
        {
            var payments = new List<Payment<TPurchase, TExtra>>(_paymentStorage.GetAll());

            Log.Info($"Found {payments.Count} payments in local storage.");

            foreach (var payment in payments)
            {
                // The first pass drops verified subscriptions that the store no longer lists;
                // other stored payments stay even when nothing matches them.
                if (payment.Purchase.SkuType == SkuType.Subscription && 
                    payment.VerifyStatus == VerifyStatus.Verified)
                {
                    // Try find matching subscription. 
                    var found = false;
                    // ReSharper disable once LoopCanBePartlyConvertedToQuery
                    foreach (var purchase in purchases)
                    {
                        if (string.Equals(purchase.ProductName, payment.ProductName) && 
                            purchase.IsSame(payment.Purchase))
                        {
                            found = true;
                            break;
                        }
                    }
                    // Do not have matching subscription. Should be an old one, remove it.
                    if (!found)
                    {
                        Log.Info($"Does not have matching subscription for payment [ProductName = '{payment.ProductName}'].");
                        _paymentStorage.RemoveSafe(payment);
                    }
                }
            }

            // Some of payments may be removed at this point.
            payments = new List<Payment<TPurchase, TExtra>>(_paymentStorage.GetAll());
            Log.Info($"Remains {payments.Count} payments in local storage after clearing old subscriptions.");

            // In the second pass, each store item either updates its matching stored payment or
            // becomes a new stored payment added to the result. A store purchase with no local
            // record therefore still goes through recovery.
            foreach (var purchase in purchases)
            {
                Payment<TPurchase, TExtra> found = null;
                // ReSharper disable once LoopCanBePartlyConvertedToQuery
                foreach (var payment in payments)
                {
                    if (string.Equals(purchase.ProductName, payment.ProductName) && 
                        purchase.IsSame(payment.Purchase))
                    {
                        found = payment;
                        Log.Info($"Found matching payment for purchase [ProductName = '{purchase.ProductName}'].");
                        break;
                    }
                }

                if (found == null)
                {
                    Log.Info($"Could not find matching payment for purchase [ProductName = '{purchase.ProductName}']. Creating new payment.");

                    found = _paymentFactory.Create(purchase.ProductName, purchase);
                    payments.Add(found);

                    _paymentStorage.AddSafe(found);
                }
                else
                {
                    // The store item goes to Update on the existing purchase instead of replacing
                    // the payment. The payment's own fields, such as Extra, VerifyStatus and
                    // IsRecovery, are kept.
                    found.Purchase.Update(purchase);
                }
            }

            return payments;
        }

        /// <summary>
        /// Works like the second pass of GetPaymentsForRecovery, but returns only the payments for
        /// the given purchases, in their order.
        /// </summary>
        private IReadOnlyList<Payment<TPurchase, TExtra>> GetPaymentsForPurchases(IReadOnlyList<TPurchase> purchases)
        {
            var payments = new List<Payment<TPurchase, TExtra>>(_paymentStorage.GetAll());

            Log.Info($"Found {payments.Count} payments in local storage.");

            var storedPayments = new List<Payment<TPurchase, TExtra>>();
            foreach (var purchase in purchases)
            {
                var payment = payments.FirstOrDefault(
                        p => string.Equals(purchase.ProductName, p.ProductName) && purchase.IsSame(p.Purchase)
                    );
                    
                if (payment == null)
                {
                    Log.Info("Could not find cached payment for purchase. Creating new payment. Product=" + purchase.ProductName + ".");

                    var newPayment = _paymentFactory.Create(purchase.ProductName, purchase);
                    _paymentStorage.AddSafe(newPayment);
                    payment = newPayment;
                }
                else
                {
                    Log.Info("Found cached payment for purchase. Product=" + purchase.ProductName + ".");

                    payment.Purchase.Update(purchase);
                }

                storedPayments.Add(payment);
            }

            return storedPayments;
        }

        /// <summary>
        /// Separates a definite answer from a failed check: true sets an error that stops the main
        /// flow, while an exception only sets a warning.
        /// </summary>
        private async Task EnsureProductFulfilled(Payment<TPurchase, TExtra> payment)
        {
            try
            {
                if (await _purchaseService.IsUnfulfilled(payment.ProductName))
                    payment.Error = PaymentError.ProductIsUnfulfilled;
            }
            catch (Exception exception)
            {
                Log.Error($"Failed to check if purchase is unfulfilled [ProductName = '{payment.ProductName}'].", exception);
                payment.Warning = PaymentWarning.CheckIsFullfilledError;
                payment.WarningDescription = $"{exception.GetType().FullName}: {exception.Message}";
            }
        }

        /// <summary>
        /// Runs purchaseFunc and records the outcome on the payment. Any exception becomes
        /// PurchaseFailedWithException, so RunMainFlow never sees it.
        /// </summary>
        private async Task Purchase(Payment<TPurchase, TExtra> payment, Func<Payment<TPurchase, TExtra>, Task<TPurchase>> purchaseFunc)
        {
            try
            {
                var purchase = await purchaseFunc(payment);

                // The purchase is kept even when it reports an error, so its status and error stay
                // visible on the returned payment.
                payment.Purchase = purchase;

                if (purchase.Error != PurchaseError.None)
                {
                    payment.Error = PaymentError.PurchaseServiceError;
                    var description = purchase.ErrorDescription;
                    payment.ErrorDescription = $"{purchase.Error}: {description}";
                    Log.Error($"Purchase failed [ProductName = '{payment.ProductName}']. {description}");
                }
            }
            catch (Exception exception)
            {
                Log.Error($"Purchase failed [ProductName = '{payment.ProductName}'].", exception);
                payment.Error = PaymentError.PurchaseFailedWithException;
                payment.ErrorDescription = $"{exception.GetType().FullName}: {exception.Message}";
            }

            // Only a Purchased result is timestamped in UTC ticks and stored. That makes it
            // recoverable if verification or fulfilment does not complete.
            if (payment.Purchase != null && payment.Purchase.Status == PurchaseStatus.Purchased)
            {
                payment.PurchaseTimestamp = DateTime.UtcNow.Ticks;
                _paymentStorage.AddSafe(payment);
            }
        }

        /// <summary>
        /// Runs the verifier, turns an exception into NeedRetry, then brings storage in line with
        /// the verdict.
        /// </summary>
        private async Task Verify(Payment<TPurchase, TExtra> payment)
        {
            try
            {
                await _paymentVerifier.Verify(payment);
            }
            catch (Exception exception)
            {
                Log.Error($"Failed to verify purchase [ProductName = '{payment.ProductName}'].", exception);
                payment.VerifyStatus = VerifyStatus.NeedRetry;
                payment.Error = PaymentError.VerifyFailedWithException;
                payment.ErrorDescription = $"{exception.GetType().FullName}: {exception.Message}";
            }

            // Do not remove purchase in case need to retry later.
            if (payment.VerifyStatus == VerifyStatus.Verified ||
                payment.VerifyStatus == VerifyStatus.Unrecoverable)
            {
                // Verified subscriptions stay stored, so a later GetPaymentsForRecovery can match
                // them and drop them once the store stops listing them. Every other final verdict
                // removes the payment.
                if (payment.Purchase.SkuType == SkuType.Subscription &&
                    payment.VerifyStatus == VerifyStatus.Verified)
                {
                    // Update subscription instead of removing it.
                    _paymentStorage.UpdateSafe(payment);
                }
                else
                {
                    _paymentStorage.RemoveSafe(payment);
                }
            }
            else
            {
                // Just update an existing payment.
                _paymentStorage.UpdateSafe(payment);
            }
        }

        /// <summary>
        /// Leaves Error untouched: a fulfil failure becomes a warning, with a description only when
        /// an exception was thrown.
        /// </summary>
        private async Task Fulfill(Payment<TPurchase, TExtra> payment, bool recovery)
        {
            try
            {
                if (!await _purchaseService.Fulfill(payment.Purchase, recovery))
                {
                    Log.Error($"Failed to fulfill purchase [{payment.Purchase}].");
                    payment.Warning = PaymentWarning.FulfillFailed;
                }
            }
            catch (Exception exception)
            {
                Log.Error($"Failed to fulfill purchase [{payment.Purchase}]", exception);

                payment.Warning = PaymentWarning.FulfillFailedWithException;
                payment.WarningDescription = $"{exception.GetType().FullName}: {exception.Message}";
            }
        }
    }

    /// <summary>
    /// Wraps each storage call so that a storage exception is logged as a warning and swallowed.
    /// The payment flows then carry on even if storage no longer matches the payment.
    /// </summary>
    internal static class PaymentStorageExtensions
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("Payments");

        internal static void AddSafe<TPurchase, TExtra>(this IPaymentStorage<TPurchase, TExtra> paymentStorage, 
            Payment<TPurchase, TExtra> payment) 
            where TPurchase : Purchase where TExtra : class, new()
        {
            try
            {
                paymentStorage.Add(payment);
                Log.Info($"Payment added to local storage [ProductName = '{payment.ProductName}'].");
            }
            catch (Exception exception)
            {
                Log.Warn($"Failed to add payment to local storage. " +
                         $"Purchase may be lost [ProductName = '{payment.ProductName}'].", exception);
            }
        }

        internal static void UpdateSafe<TPurchase, TExtra>(this IPaymentStorage<TPurchase, TExtra> paymentStorage, 
            Payment<TPurchase, TExtra> payment) 
            where TPurchase : Purchase where TExtra : class, new()
        {
            try
            {
                paymentStorage.Update(payment);
                Log.Info($"Payment added or updated in local storage [ProductName = '{payment.ProductName}'].");
            }
            catch (Exception exception)
            {
                Log.Warn($"Failed to add or update payment in local storage. Purchase may falsely " +
                         $"report to be lost on restore [ProductName = '{payment.ProductName}'].", exception);
            }
        }

        internal static void RemoveSafe<TPurchase, TExtra>(this IPaymentStorage<TPurchase, TExtra> paymentStorage, 
            Payment<TPurchase, TExtra> payment) 
            where TPurchase : Purchase where TExtra : class, new()
        {
            try
            {
                paymentStorage.Remove(payment);
                Log.Info($"Payment removed from local storage [ProductName = '{payment.ProductName}'].");
            }
            catch (Exception exception)
            {
                Log.Warn($"Failed to remove payment from local storage. Purchase may falsely " +
                         $"report to be lost on restore [ProductName = '{payment.ProductName}'].", exception);
            }
        }
    }
}
