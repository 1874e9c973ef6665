/*
 * Exercises PaymentService with a scripted store and a single Parts object that acts as factory,
 * storage, verifier and observer. That setup lets a test check whether a payment was verified and
 * whether the store fulfilled it. A declined store answer must end in PurchaseFailed with no
 * verification or fulfilment; a purchased one must come back verified and fulfilled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using InAppPurchases;
using Xunit;

namespace InAppPurchases.Tests
{
    public class PaymentServiceTests
    {
        public class Extra
        {
        }

        public class TestPurchase : Purchase
        {
            /// <summary>
            /// A new Guid in "N" format, 32 hex digits, per purchase; it is the only unique key, so
            /// no two purchases share one.
            /// </summary>
            public string Token = Guid.NewGuid().ToString("N");
            public override bool IsValid => true;
            public override PurchaseType PurchaseType => default(PurchaseType);
            public override string[] GetUniqueKeys() => new[] { Token };
            public override IDictionary<string, string> GetValues() => new Dictionary<string, string> { ["token"] = Token };
        }

        // The store of the test: it answers each purchase with the status the test sets.
        private class TestStore : IPurchaseService<TestPurchase, Extra>
        {
            /// <summary>
            /// Failed by default, so a test must opt in to a successful purchase.
            /// </summary>
            public PurchaseStatus Answer = PurchaseStatus.Failed;
            public readonly List<TestPurchase> Fulfilled = new List<TestPurchase>();
            public event Action<TestPurchase> PurchaseRestored = delegate { };
            public event Action<string> PurchaseRequested = delegate { };
            public PurchaseType PurchaseType => default(PurchaseType);
            public bool CanMakePayments => true;
            public Task<bool> Initialize() => Task.FromResult(true);
            /// <summary>
            /// Builds the purchase from Answer: Purchased gets the default error and any other
            /// status gets PrasStoreError, which the first test expects back as
            /// PaymentError.PurchaseServiceError.
            /// </summary>
            public Task<TestPurchase> Purchase(string productName, Extra extra) =>
                Task.FromResult(new TestPurchase { ProductName = productName, Status = Answer, Error = Answer == PurchaseStatus.Purchased ? default(PurchaseError) : PurchaseError.PrasStoreError });
            public Task<bool> IsUnfulfilled(string productName) => Task.FromResult(false);
            /// <summary>
            /// Records each purchase so tests can check delivery; it always reports success.
            /// </summary>
            public Task<bool> Fulfill(TestPurchase purchase, bool recovery)
            {
                Fulfilled.Add(purchase);
                return Task.FromResult(true);
            }
            public Task<IList<TestPurchase>> GetPurchases(bool recovery) => Task.FromResult<IList<TestPurchase>>(new List<TestPurchase>());
            public Task<bool> IsAvailable(string productName) => Task.FromResult(true);
            public Task<IList<TestPurchase>> GetSubscriptions() => Task.FromResult<IList<TestPurchase>>(new List<TestPurchase>());
            /// <summary>
            /// Pending purchases go down the same path as new ones.
            /// </summary>
            public Task<TestPurchase> ProcessPendingPurchase(string productName, Extra extra) => Purchase(productName, extra);
            public IEnumerable<string> GetPendingPurchases() => Enumerable.Empty<string>();
        }

        /// <summary>
        /// Playing four roles in one object keeps everything a test inspects, Stored and Verified,
        /// in one place.
        /// </summary>
        private class Parts : IPaymentFactory<TestPurchase, Extra>, IPaymentStorage<TestPurchase, Extra>, IPaymentVerifier<TestPurchase, Extra>, IPaymentObserver<TestPurchase, Extra>
        {
            public readonly List<Payment<TestPurchase, Extra>> Stored = new List<Payment<TestPurchase, Extra>>();
            public int Verified;
            public Payment<TestPurchase, Extra> Create(string productName, Extra extra) => new Payment<TestPurchase, Extra>(productName, extra);
            public Payment<TestPurchase, Extra> Create(string productName, TestPurchase purchase) => new Payment<TestPurchase, Extra>(productName, new Extra()) { Purchase = purchase };
            public void Add(Payment<TestPurchase, Extra> payment) => Stored.Add(payment);
            public void Update(Payment<TestPurchase, Extra> payment) { }
            public void Remove(Payment<TestPurchase, Extra> payment) => Stored.Remove(payment);
            public Payment<TestPurchase, Extra>[] GetAll() => Stored.ToArray();
            /// <summary>
            /// Counts calls and marks the payment Verified; it has no failing path.
            /// </summary>
            public Task Verify(Payment<TestPurchase, Extra> payment)
            {
                Verified++;
                payment.VerifyStatus = VerifyStatus.Verified;
                return Task.CompletedTask;
            }
            public void OnPaymentInProcess(Payment<TestPurchase, Extra> payment) { }
            public void OnPaymentResult(Payment<TestPurchase, Extra> payment) { }
        }

        /// <summary>
        /// The same Parts instance fills all four role parameters.
        /// </summary>
        private static PaymentService<TestPurchase, Extra> CreateService(TestStore store, Parts parts) =>
            new PaymentService<TestPurchase, Extra>(store, new PaymentContext<TestPurchase, Extra>(), parts, parts, parts, parts);

        [Fact]
        public async Task A_purchase_the_store_declines_fails_without_verification_or_delivery()
        {
            var store = new TestStore();
            var parts = new Parts();
            var failed = new List<IPayment<Extra>>();
            var service = CreateService(store, parts);
            service.PurchaseFailed += failed.Add;
            // Any Purchased event fails the test outright.
            service.Purchased += p => Assert.Fail("nothing was bought");

            var payment = await service.Buy("coins_100", new Extra());

            // The failed payment must be the very object Buy returned, reported once.
            Assert.Same(payment, failed.Single());
            Assert.Equal(PaymentError.PurchaseServiceError, payment.Error);
            Assert.Equal(0, parts.Verified);
            Assert.Empty(store.Fulfilled);
        }

        [Fact]
        public async Task A_purchase_is_verified_then_delivered()
        {
            var store = new TestStore { Answer = PurchaseStatus.Purchased };
            var parts = new Parts();
            var bought = new List<IPayment<Extra>>();
            var service = CreateService(store, parts);
            service.Purchased += bought.Add;

            var payment = await service.Buy("coins_100", new Extra());

            Assert.Same(payment, bought.Single());
            Assert.Equal(VerifyStatus.Verified, payment.VerifyStatus);
            // The fulfilled purchase must be the very object attached to the payment.
            Assert.Same(payment.Purchase, store.Fulfilled.Single());
        }
    }
}
