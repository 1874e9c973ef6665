/*
 * Runs a purchase through the Google Play payments module as the container composes it, and checks
 * that the purchase fails without being paid, verified or stored. The module gets a plain
 * GameActivity, a Payments-keyed directory under a temp root and a JSON serializer. The game
 * server APIs and the rewards repository are registered through Answers.Refusing, and the other
 * collaborators through Answers.Of. The payment service is resolved inside a scope named
 * Authenticated, and Buy is awaited for one product id.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using BB.App.GooglePlay.Composition;
using BB.Features.Communication;
using BB.Features.ErrorHandling;
using BB.Features.Payments;
using BB.Features.Payments.Cash;
using BB.Features.Payments.Cash.Flow;
using BB.Features.Payments.Cash.Analytics;
using BB.Features.Payments.Flows.Modules.Cash.Core;
using BB.Features.Payments.Flows.Modules.Cash.Core.Communication;
using BB.Features.Payments.Flows.Modules.Cash.Core.Models;
using BB.Features.Rewards;
using BB.Features.Settings;
using BB.Features.Tests;
using Core.Storage;
using InAppPurchases;
using InAppPurchases.GooglePlay;
using Ioc;
using Ioc.Autofac;
using Xunit;

namespace BB.App.GooglePlay.Tests
{
    public class PurchaseTests
    {
        /// <summary>
        /// The activity implements IActivity by returning itself, so code that asks for
        /// IActivity.Activity gets this same Android activity.
        /// </summary>
        private sealed class GameActivity : Activity, InAppPurchases.Android.Common.IActivity
        {
            Activity InAppPurchases.Android.Common.IActivity.Activity => this;
        }

        [Fact]
        public async Task A_purchase_through_the_google_play_payments_module_ends_unpaid_on_the_billing_stand_in()
        {
            var root = Path.Combine(Path.GetTempPath(), "g24-purchase-" + Guid.NewGuid().ToString("N"));
            try
            {
                using (IContainer container = new AutofacContainer())
                {
                    var builder = container.CreateBuilder();
                    new GooglePlayPaymentsModule().Load(builder);
                    builder.RegisterInstance<InAppPurchases.Android.Common.IActivity>(new GameActivity());
                    // The directory is registered under the key Payments. Whatever is stored there
                    // lands under root, which finally removes.
                    builder.RegisterInstance<IDirectory>(new XStorage().OpenDirectory(root)).Keyed("Payments");
                    // The serializer the framework's InfrastructureModule registers.
                    builder.Register<Core.Settings.IObjectSerializer, JsonObjectSerializer>();
                    builder.RegisterInstance(new GameSession());
                    builder.RegisterInstance(TournamentsTests.Answers.Of<IPaymentsSettings>());
                    builder.RegisterInstance(TournamentsTests.Answers.Of<IErrorHandler>());
                    builder.RegisterInstance(TournamentsTests.Answers.Of<IPaymentFlowInstrumentation>());
                    builder.RegisterInstance(TournamentsTests.Answers.Of<ICashPaymentsInstrumentation>());
                    builder.RegisterInstance(TournamentsTests.Answers.Of<ICashPaymentFlowAnalytics>());
                    // The game server is not asked to verify a purchase the store never made.
                    builder.RegisterInstance(TournamentsTests.Answers.Refusing<IPaymentFlowApi>());
                    builder.RegisterInstance(TournamentsTests.Answers.Refusing<IAppServerCashApi>());
                    builder.RegisterInstance(TournamentsTests.Answers.Refusing<IRewardsRepository>());
                    builder.Build();

                    // Resolving inside a scope named Authenticated lets registrations bound to
                    // that scope name resolve. The scope is disposed before the container.
                    using (var session = container.OpenScope("Authenticated"))
                    {
                        var payments = session.Resolve<IPaymentService<PaymentExtra>>();
                        var payment = await payments.Buy("coins_100", new PaymentExtra());

                        // Any outcome other than a completed purchase passes these checks: any
                        // error, a status other than Purchased, a null Purchase (its Status is
                        // then null), and any verify status other than Verified.
                        Assert.NotEqual(PaymentError.None, payment.Error);
                        Assert.NotEqual(PurchaseStatus.Purchased, payment.Purchase?.Status);
                        Assert.NotEqual(VerifyStatus.Verified, payment.VerifyStatus);
                        // Nothing was paid, so nothing waits for verification or recovery.
                        Assert.Empty(session.Resolve<IPaymentStorage<GooglePlayPurchase, PaymentExtra>>().GetAll());
                    }
                }
            }
            finally
            {
                // Exists is checked first because nothing may have created the folder, and
                // Directory.Delete throws on a missing path.
                if (Directory.Exists(root)) Directory.Delete(root, true);
            }
        }
    }
}
