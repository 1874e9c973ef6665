/*
 * Drives two cash purchases end to end, and hands one completed purchase result to the rewards
 * path, checking what the player is shown and given. The first test wires the purchases facade by
 * hand. The buy command runs the cash buy flow, which asks CashServer to open a transaction and
 * then goes through the payment service to Google Play billing. The ticket command then shows the
 * outcome through Player. Payments are stored under a fresh temporary directory that is deleted
 * afterwards. The second test composes PaymentsModule in an Autofac container and gives the flow
 * result handler a completed PaymentFlowResult, expecting its rewards to reach Player unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Models.Rewards;
using BB.Features.Payments;
using BB.Features.Payments.Cash;
using BB.Features.Payments.Commands;
using BB.Features.Payments.Common.ErrorHandling;
using BB.Features.Payments.Common.Events;
using BB.Features.Payments.Common.GenericFactory;
using BB.Features.Payments.Common.Ui;
using BB.Features.Payments.Composition;
using BB.Features.Payments.Flows.Basis;
using BB.Features.Payments.Flows.Modules.Cash;
using BB.Features.Payments.Flows.Modules.Cash.Core;
using BB.Features.Payments.Flows.Modules.Cash.Core.Analytics;
using BB.Features.Payments.Flows.Modules.Cash.Core.Communication;
using BB.Features.Payments.Flows.Modules.Cash.Core.Communication.Dtos;
using BB.Features.Payments.Flows.Modules.Cash.Core.Factories;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using BB.Features.Payments.Flows.Modules.Cash.Core.Recovery;
using BB.Features.Payments.Flows.Modules.Cash.Core.Settings;
using BB.Features.Payments.Flows.Modules.Cash.Models;
using BB.Features.Payments.Models;
using BB.Features.Rewards;
using BB.Features.Settings;
using BB.Features.User.Models;
using BB.Features.Utils;
using BB.Features.Views.Generic;
using Core;
using Core.Settings;
using Core.Storage;
using DynamicConfig;
using DynamicConfigTokenizer.YML;
using EventStream;
using InAppPurchases;
using InAppPurchases.Android.Common;
using InAppPurchases.GooglePlay;
using Ioc;
using Ioc.Autofac;
using Xunit;

namespace BB.Features.Tests
{
    /// <summary>
    /// Each test builds its own collaborators and directory, so the two facts share no state and
    /// can run in any order.
    /// </summary>
    public class PaymentsTests
    {
        /// <summary>The game server's cash API: it opens a transaction for every purchase it is asked about.</summary>
        private class CashServer : IAppServerCashApi
        {
            /// <summary>
            /// Skus in the order InitiateAsync was called; a repeated purchase appears twice, which
            /// the first test relies on.
            /// </summary>
            public readonly List<string> Initiated = new List<string>();
            /// <summary>
            /// Counts RedeemAsync calls, including the ones that then throw; the first test expects
            /// zero.
            /// </summary>
            public int Redeemed;

            public Task<InitiateResponse> InitiateAsync(int productId, string productSku, string purchaseType, string purchasePrice, string purchaseCurrencyCode,
                string formattedPrice, string purchaseContext, IDictionary<string, object> context, CancellationToken token)
            {
                Initiated.Add(productSku);
                // Transaction ids count up from 1001: the first initiation gets 1001 and the
                // second gets 1002, so each attempt gets a distinct id.
                return Task.FromResult(new InitiateResponse { transaction_id = (ulong) (1000 + Initiated.Count) });
            }

            public Task<RedeemResponse> RedeemAsync(ulong? transactionId, IDictionary<string, string> storeSpecificParams)
            {
                // Counted before the throw, so any redeem attempt shows up here even though the
                // call itself fails.
                Redeemed++;
                throw new InvalidOperationException("nothing was bought, so nothing is redeemed");
            }

            public Task SendEventAsync(ulong transactionId, string name, string description = null) => Task.CompletedTask;
        }

        /// <summary>What the player is shown and given: popups, rewards and reported errors.</summary>
        private class Player : IShowErrorPopupCommand, IPaymentsViewsFacade, IRewardsHandler, IErrorHandler
        {
            /// <summary>
            /// Error codes passed to ExecuteAsync, one entry per error popup, in call order.
            /// </summary>
            public readonly List<int> ErrorPopups = new List<int>();
            /// <summary>
            /// Names of every non-error popup shown through the views facade; both tests expect
            /// this list to stay empty.
            /// </summary>
            public readonly List<string> OtherPopups = new List<string>();
            public readonly List<RewardModel> Rewards = new List<RewardModel>();
            /// <summary>
            /// Settings from the most recent RewardModel[] hand-off; each call overwrites them.
            /// </summary>
            public RewardsHandlerSettings RewardsSettings;
            /// <summary>
            /// Error codes given to Handle; neither test asserts on them.
            /// </summary>
            public readonly List<int> Reported = new List<int>();

            public Task ExecuteAsync(int errorCode, IViewContext viewContext, CancellationToken cancellationToken, string message = "", Action<IErrorPopup> configurePopup = null)
            {
                ErrorPopups.Add(errorCode);
                return Task.CompletedTask;
            }

            public Task ShowSuccessPopupAsync(string cost, IViewContext viewContext, CancellationToken token) => Shown("success");
            public Task ShowInterruptedPopupAsync(string header, string body, IViewContext viewContext, CancellationToken token) => Shown("interrupted");
            public Task ShowRestrictedPopupAsync(IViewContext viewContext, CancellationToken token) => Shown("restricted");
            public Task ShowPendingPurchasePopupAsync(IViewContext viewContext, CancellationToken token) => Shown("pending");
            public Task ShowUnableToCompletePendingPurchasePopupAsync(IViewContext viewContext, CancellationToken token) => Shown("unable");

            /// <summary>
            /// Records the popup name and completes at once, so no flow ever waits on the player.
            /// </summary>
            private Task Shown(string popup)
            {
                OtherPopups.Add(popup);
                return Task.CompletedTask;
            }

            /// <summary>
            /// Only the RewardModel[] overload records anything. The overloads taking ids, an event
            /// or a type throw, so the test fails if rewards are handed over any other way.
            /// </summary>
            public Task HandleAsync(ControllerBase controller, long[] rewardIds, RewardsHandlerSettings settings = null, IViewContext viewContext = null) => throw new InvalidOperationException("no reward is due");
            public Task HandleAsync(ControllerBase controller, RewardModel[] rewards, RewardsHandlerSettings settings = null, IViewContext viewContext = null)
            {
                Rewards.AddRange(rewards);
                RewardsSettings = settings;
                return Task.CompletedTask;
            }
            public Task HandleAsync(ControllerBase controller, RewardEvent rewardEvent, RewardsHandlerSettings settings = null, IViewContext viewContext = null) => throw new InvalidOperationException("no reward is due");
            public Task HandleAsync(ControllerBase controller, RewardType rewardType, RewardsHandlerSettings settings = null, IViewContext viewContext = null) => throw new InvalidOperationException("no reward is due");

            public void Handle(ReportableError error) => Reported.Add(error.ErrorCode);
            /// <summary>
            /// Errors must come through Handle or the error popup command; reaching either of these
            /// overloads throws and fails the test.
            /// </summary>
            public Task HandleWithErrorPopupAsync(ReportableError error, IViewContext viewContext, CancellationToken cancellationToken) => throw new InvalidOperationException();
            public Task HandleWithErrorPopupAsync(ReportableError error, IViewContext viewContext, CancellationToken cancellationToken, string message) => throw new InvalidOperationException();
        }

        /// <summary>
        /// Activity handed to GooglePlayBillingService to satisfy its IActivity argument; no shown
        /// code starts it.
        /// </summary>
        private sealed class GameActivity : Activity, IActivity
        {
            Activity IActivity.Activity => this;
        }

        /// <summary>
        /// Ignores every billing callback; the tests assert on the server, the player and the
        /// raised tickets instead.
        /// </summary>
        private sealed class NoObserver : IGooglePlayPurchaseObserver
        {
            public void OnInitStarted() { }
            public void OnInitCompleted() { }
            public void OnInitFailed() { }
            public void OnGetPurchasesCompleted(string response, bool recovery) { }
            public void OnGetPurchasesFailed(string message, bool recovery) { }
            public void OnLaunchStoreViewCompleted(string response) { }
            public void OnLaunchStoreViewFailed(string message) { }
            public void OnPurchaseCompleted(string response) { }
            public void OnPurchaseCanceled(string response) { }
            public void OnPurchaseFailed(string response, string message) { }
            public void OnPurchaseConsumed(bool recovery) { }
            public void OnPurchaseConsumeFailed(string message, bool recovery) { }
        }

        /// <summary>
        /// Answers SkuType.InApp for every product name, so every product is handled as the same
        /// kind of sku.
        /// </summary>
        private sealed class InAppSkus : ISkuTypeProvider
        {
            public Task<SkuType> GetSkuType(string productName) => Task.FromResult(SkuType.InApp);
        }

        /// <summary>Verification is only asked for what the store sold; the store sells nothing.</summary>
        private sealed class NoVerification : IPaymentVerifier<GooglePlayPurchase, PaymentExtra>
        {
            /// <summary>
            /// Throws if reached: verification would mean the store sold something, which the first
            /// test expects never to happen.
            /// </summary>
            public Task Verify(Payment<GooglePlayPurchase, PaymentExtra> payment) => throw new InvalidOperationException("nothing was bought");
        }

        /// <summary>
        /// Controller the purchases are made from; Root gives it empty lifecycle hooks.
        /// </summary>
        private sealed class Store : Root { }

        /// <summary>
        /// Controller whose lifecycle overrides do nothing, so Initialize and Start run only what
        /// ControllerBase itself does.
        /// </summary>
        internal class Root : ControllerBase
        {
            protected override void OnInitialize() { }
            protected override void OnStart() { }
            protected override void OnStop() { }
            protected override void OnDispose() { }
        }

        [Fact]
        public async Task A_cash_purchase_reaches_the_billing_store_that_sells_nothing_and_fails_without_a_reward()
        {
            // A unique directory per run, so payments stored by another run can never be read
            // back; it is removed in finally.
            var root = Path.Combine(Path.GetTempPath(), "bb-payments-" + Guid.NewGuid().ToString("N"));
            try
            {
                // Payments settings come from inline YAML: use_new_payment_flow is on and
                // custom_failed_payments_popups is empty.
                var config = DynamicConfigFactory.CreateConfig(new YmlDynamicConfigTokenizer(), new MemoryStream(Encoding.UTF8.GetBytes(
                    "payments:\n  use_new_payment_flow: true\n  recoverable_period_minutes: 30\n  service_initialize_timeout_ms: 1000\n" +
                    "  provide_apple_application_username: false\n  os_version_before_which_to_use_subscription_fallback: '11.2'\n" +
                    "  custom_failed_payments_popups: []\n")));
                var server = new CashServer();
                var player = new Player();
                // One event stream built with null collaborators and shared by the instrumentation
                // and the analytics.
                var events = new global::EventStream.EventStream(null, null, new EventStreamSettings(), null);
                var session = new GameSession { UserProfile = new UserProfileModel { UserId = "7" } };
                // A factory rather than one instance: every caller gets its own strategy builder,
                // each with player as its first argument.
                Func<INetworkExecutionStrategyBuilder> strategies = () => new NetworkExecutionStrategyBuilder(player, null, null, null, null, null, Array.Empty<IErrorDescriptionToErrorCodeConverter>());

                // The billing the game ships on the device: the payment service over the Google Play store.
                var billing = new GooglePlayBillingService(new GameActivity(), new NoObserver());
                // Payment service over the Google Play purchase service. Payments are stored one
                // file per key under root, and verification and observation use the test's own
                // types.
                var paymentService = new PaymentService<GooglePlayPurchase, PaymentExtra>(
                    new GooglePlayPurchaseService<PaymentExtra>(billing, new InAppSkus(), new NoObserver()),
                    new PaymentContext<GooglePlayPurchase, PaymentExtra>(),
                    new PaymentFactory<GooglePlayPurchase>(),
                    new PaymentStorage<GooglePlayPurchase>(new FilePerKeyValueStorage(new XStorage().OpenDirectory(root), new JsonObjectSerializer())),
                    new NoVerification(),
                    new PaymentObserverStub<GooglePlayPurchase, PaymentExtra>());

                // Both the buy flow and the ticket command read the same settings built from the
                // config above.
                var settings = new PaymentsSettings(config);
                // The flow gets paymentService directly and again through CashRecoveryService, and
                // it shares server with the instrumentation, so every cash API call lands in the
                // same counters.
                var buyFlow = new CashBuyProductFlowCommand(settings, null, paymentService,
                    new CashPaymentExtraConverter(session, new SceneHolder()), new CashRecoveryService(paymentService),
                    new ProductProviderStub(), server, new CashPaymentsInstrumentation(server, strategies, events),
                    new DefaultCashPaymentFailedIssueFactory(), new CashPaymentsAnalytics(events));
                // Shows the outcome of each payment ticket through player, which records error
                // popups and rewards.
                var ticketFlow = new CashHandlePaymentTicketFlowCommand(player, player, new CashPaymentsSettings(config));
                var bought = new List<PaymentTicket>();
                var eventManager = new PaymentsEventManager();
                // Collects every ticket the buy command raises, one per purchase attempt, whether
                // it failed or not.
                eventManager.Bought += bought.Add;
                // Each factory is given exactly one flow, so both the buy step and the ticket step
                // have a single cash path.
                IPaymentsFacade payments = new PaymentsFacade(
                    new BuyProductCommand(new PaymentsFactory<IBuyProductFlowCommand>(new IBuyProductFlowCommand[] { buyFlow }), eventManager),
                    new HandlePaymentTicketCommand(null, settings, player, player, new PaymentsErrorHandler(player, strategies),
                        new PaymentsFactory<IHandlePaymentTicketFlowCommand>(new IHandlePaymentTicketFlowCommand[] { ticketFlow })));

                var store = new Store();
                // Product id 12, sku coins_100, priced 0.99 USD; the sku is what CashServer
                // records on initiation.
                var product = new CashPaymentProduct(12, "coins_100", "0.99", "USD", null, "coins", "store", new PaymentProductContext());
                // Expected to open a transaction on the server and then fail in the store step; no
                // cancellation is requested.
                var first = await payments.PurchaseAsync(store, product, null, CancellationToken.None);
                // The store stays usable: the same purchase can be tried again, and fails the same way.
                var second = await payments.PurchaseAsync(store, product, null, CancellationToken.None);

                // IsCompleted means the facade call ran to its end, not that anything was bought;
                // the failure is carried on the ticket's status.
                Assert.True(first.IsCompleted);
                Assert.True(second.IsCompleted);
                // One initiation per attempt: the first failure leaves nothing that stops the
                // second attempt from opening transaction 1002.
                Assert.Equal(new[] { "coins_100", "coins_100" }, server.Initiated);
                // Redeem is never reached, because the store step fails before it.
                Assert.Equal(0, server.Redeemed);
                Assert.Equal(2, bought.Count);
                Assert.All(bought, ticket => Assert.Equal(PaymentStatus.Failed, ticket.Status));
                Assert.All(bought, ticket => Assert.Empty(ticket.Rewards));
                Assert.Empty(player.Rewards);
                // Each failed attempt shows exactly one error popup with code 6700, and no
                // success, pending or other popup.
                Assert.Equal(new[] { 6700, 6700 }, player.ErrorPopups);
                Assert.Empty(player.OtherPopups);
            }
            finally
            {
                // Recursive delete; the existence check covers runs in which the storage never
                // created the directory.
                if (Directory.Exists(root)) Directory.Delete(root, true);
            }
        }

        [Fact]
        public async Task A_completed_cash_purchase_of_the_older_flow_hands_its_rewards_to_the_rewards_handler()
        {
            var player = new Player();
            // The coins reward that the completed result carries and that must reach player
            // unchanged.
            var coins = new RewardModel { Id = 1, Type = RewardType.Coins, Amount = 100, Event = RewardEvent.Purchase };
            // The container is disposed when the block ends, after the handler has run; the
            // assertions then read player, which outlives it.
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                // PaymentsModule supplies the flow result handler. The instances registered after
                // it route rewards, views and error popups to player.
                new PaymentsModule().Load(builder);
                builder.RegisterInstance<IRewardsHandler>(player);
                builder.RegisterInstance<IPaymentsViewsFacade>(player);
                builder.RegisterInstance<IShowErrorPopupCommand>(player);
                builder.RegisterInstance(TournamentsTests.Answers.Of<BB.Commands.IShowPopupCommand>());
                builder.RegisterInstance(TournamentsTests.Answers.Of<BB.Features.Resources.ICreateResourceCommand>());
                // Registration ends here; Resolve below needs the built container.
                builder.Build();

                var store = new Store();
                // The handler is given a controller that has been initialized and started before
                // the result arrives.
                store.Initialize();
                store.Start();
                // The store sold the coins and the server granted them: the flow's result as the map panel hands it in.
                var purchase = new PaymentFlowResult(new ProductModel(12, "coins_100", "0.99", "USD", null, "coins", "store"),
                    PaymentType.Cash, PaymentStatus.Completed, new[] { coins });
                await container.Resolve<IPaymentFlowResultHandler>().HandleAsync(store, purchase);
            }

            // The rewards arrive as given. They are not fetched again by id, because that overload
            // would throw.
            Assert.Equal(new[] { coins }, player.Rewards);
            // Checked by reference: the handler passes the shared purchase-completed settings
            // instance itself.
            Assert.Same(RewardsHandlerSettings.PurchaseCompletedHandlerSettings, player.RewardsSettings);
            Assert.Empty(player.OtherPopups);
        }
    }
}
