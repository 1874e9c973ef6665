/*
 * Checks that the fortune feature's bootstrapper, composed from BlitzyFortuneModule and the
 * provider's meta modules, starts the feature's modules and passes the server's open answer on to
 * the wheel and status view factories. It also checks that a wheel collect answer yields only the
 * rewards of wheels that have some. The Screen popup raises Shown and closes itself as soon as it
 * is shown, which lets the bootstrapper's run finish. Each view factory writes what it receives
 * into a local variable, and the asserts read those locals after the container has been disposed.
 * The game is ticked until the run task completes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.BlitzyFortune;
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Communication;
using BB.Features.BlitzyFortune.Communication.Dto;
using BB.Features.BlitzyFortune.Composition;
using BB.Features.BlitzyFortune.Modules.PrsStatus.Communication.Model;
using BB.Features.BlitzyFortune.Modules.PrsStatus.Views;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.Cat.Views;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Common;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Views;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Views.Config;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Common;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Views;
using BB.Features.BlitzyFortune.Modules.Wheels.Common;
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Dto;
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Views;
using BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Views.Animations;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Components;
using BB.Features.BlitzyFortune.Views;
using BB.Features.BlitzyFortune.Views.Animations;
using BB.Features.BlitzyFortune.Views.Common;
using BB.Features.Communication;
using BB.Features.Composition;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Features;
using BB.Features.LoadingMonitoring;
using BB.Features.Rewards;
using BB.Features.Rewards.Converters;
using BB.Features.Subscriptions;
using BB.Features.Subscriptions.Elite.Commands;
using BB.Features.Subscriptions.Models;
using BB.Features.Utils.Input;
using BB.UI.ShowingBehavior;
using BB.Utils;
using EventStream;
using Ioc;
using Ioc.Autofac;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using Monosyne.Threading;
using Newtonsoft.Json;
using Xunit;
using Answers = BB.Features.Tests.TournamentsTests.Answers;

namespace BB.Features.Tests
{
    public class BlitzyFortuneTests
    {
        /// <summary>The feature's screen; the player leaves it once it is shown.</summary>
        private class Screen : Popup<Unit>, IBlitzyFortuneView
        {
            /// <summary>
            /// Each placeholder is a separate node created on the same game. The feature's modules
            /// attach their content to these nodes, so none of them may be null.
            /// </summary>
            public Screen(Game game) : base(new ContainerNode(game), null)
            {
                WheelPlaceholder = new ContainerNode(game);
                RetentionProgressPlaceholder = new ContainerNode(game);
                FishTankPlaceholder = new ContainerNode(game);
                SummaryBannerPlaceholder = new ContainerNode(game);
                CatPlaceholder = new ContainerNode(game);
                PrsStatusPlaceholder = new ContainerNode(game);
                DailyCreditsWidgetPlaceholder = new ContainerNode(game);
                // The continuation first raises Shown and then closes with Unit.Nothing, so a
                // subscriber to Shown always runs before the popup closes. ExecuteSynchronously
                // runs the continuation on the thread that completes the showing task, so the
                // close happens without a separate scheduling step.
                WaitUntilShowedAsync().ContinueWith(_ => { Shown?.Invoke(); DoClose(Unit.Nothing); }, TaskContinuationOptions.ExecuteSynchronously);
            }

            public event Action Shown;
            public event Action InfoButtonClicked;
            public ContainerNode WheelPlaceholder { get; }
            public ContainerNode RetentionProgressPlaceholder { get; }
            public ContainerNode FishTankPlaceholder { get; }
            public ContainerNode SummaryBannerPlaceholder { get; }
            public ContainerNode CatPlaceholder { get; }
            public ContainerNode PrsStatusPlaceholder { get; }
            public ContainerNode DailyCreditsWidgetPlaceholder { get; }
            public AbstractNode FireworksHighlightTarget => null;
            public AbstractNode ConfettiHighlightTarget => null;
            public AbstractNode ConfettiOnWheelHighlightTarget => null;
            public AbstractNode FishTankStand => null;
            public AbstractAction GetWaterFlowsAnimation() => null;
            public AbstractAction GetBackgroundCelebrationAnimation(BackgroundCelebrationAnimationType type) => null;
        }

        /// <summary>
        /// In string.Format, the doubled braces become literal JSON braces. {0} fills both the type
        /// and the hash, and {1} fills the daily credits of the single Regular wedge. Example:
        /// string.Format(Wheel, "Outer", 5) gives a wheel of type and hash 'Outer' whose one wedge
        /// promises 5 daily credits. The single quotes and unquoted names are accepted by
        /// Json.NET's lenient reader.
        /// </summary>
        private const string Wheel = "{{ wheelConfiguration: {{ type: '{0}', hash: '{0}', wedges: [{{ number: 1, wedgeType: 'Regular', promisedReward: {{ dailyCredits: {1} }} }}] }}, wheelState: {{}} }}";

        /// <summary>
        /// Runs the bootstrapper to completion against one answer from the server. It then checks
        /// the order in which the modules created their views and what reached the wheel and PRS
        /// factories.
        /// </summary>
        [Fact]
        public async Task Bootstrapper_starts_the_features_modules_and_the_wheel_shows_the_servers_answer()
        {
            var game = new AgeGateTests.TestGame();
            // The answer holds two wheels, Outer with 5 credits and Inner with 7. It also holds
            // retention at step 2 with 3 fish, a PRS status of 'gold' and an unlocked elite wheel.
            // The asserts check that the wheel, status and elite values arrive unchanged.
            var answer = JsonConvert.DeserializeObject<OpenBlitzyFortuneResponse>(@"{ status: 'open', skin: 'default',
                suitableWheels: [" + string.Format(Wheel, "Outer", 5) + ", " + string.Format(Wheel, "Inner", 7) + @"],
                retention: { retentionState: { milestonesState: { currentStep: 2 }, fishTankState: { fishCount: 3 } },
                    retentionConfiguration: { milestones: [1, 2, 3], configName: 'c' } },
                prsDetails: { statusText: 'gold' }, eliteState: { isEliteWheelUnlocked: true } }");
            // These stay null until the matching factory is called. If the bootstrapper never
            // calls the factory, the asserts at the end fail on a null.
            WheelsModel wheels = null;
            bool? eliteUnlocked = null;
            PrsDetailsModel prs = null;
            var started = new System.Collections.Generic.List<string>();
            // view wraps a factory answer: it returns a call handler that appends name to started
            // and then returns result. The order of started is therefore the order in which the
            // factories were called.
            Func<string, object, object> view = (name, result) => (Func<object[], object>)(call => { started.Add(name); return result; });
            // Every call makes a new content node, so no two views share one.
            Func<ContainerNode> node = () => new ContainerNode(game);

            // The container and scope are disposed before the asserts, so the asserts read only
            // the values the callbacks captured.
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new BlitzyFortuneModule().Load(builder);
                new ShowingBehaviorModule().Load(builder);
                builder.RegisterInstance<Game>(game);
                builder.RegisterDelegate<IOverlayFactory>(c => new AgeGateTests.NoOverlay());
                builder.RegisterDelegate<IUiFactory>(c => new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()));
                // The root container is built before the scope is opened, and the scope adds its
                // registrations on top of it.
                builder.Build();

                using (var scope = container.OpenScope("BlitzyFortune.Scope", b =>
                {
                    // The scope gets the meta modules listed by BlitzyFortuneModulesProvider,
                    // followed by this test's answers for every service those modules need.
                    new BlitzyFortuneModulesProvider().GetMetaModules().ForEach(m => m.Load(b));
                    // The API call returns the deserialized answer, and preloading reports true as
                    // a completed task.
                    b.RegisterInstance(Answers.Of<IBlitzyFortuneApi>(("OpenBlitzyFortuneAsync", Task.FromResult(answer))));
                    b.RegisterInstance(Answers.Of<IBlitzyFortuneResourcesPreloader>(("PreloadAsync", Task.FromResult(true))));
                    // One Screen instance is created here. Every request for the feature's view
                    // gets this same popup.
                    b.RegisterInstance(Answers.Of<IBlitzyFortuneViewFactory>(("CreateBlitzyFortuneView", new Screen(game))));
                    // call[0] and call[1] are the factory's first two arguments, cast to the
                    // wheels model and the elite flag. The returned outer wheel view carries
                    // content, an elite banner and a wheel button.
                    b.RegisterInstance(Answers.Of<IWheelsViewFactory>(("CreateRegularWheels", (Func<object[], object>)(call =>
                    {
                        (wheels, eliteUnlocked) = ((WheelsModel)call[0], (bool)call[1]);
                        return Answers.Of<IRegularOuterWheelView>(("Content", node()), ("EliteBanner", Answers.Of<IEliteBannerView>()),
                            ("WheelButton", Answers.Of<IWheelButtonComponent>()));
                    }))));
                    b.RegisterInstance(Answers.Of<IPrsStatusViewFactory>(("CreatePrsStatusView", (Func<object[], object>)(call =>
                    {
                        // Keeps the PRS model that the status view is created with. The assert
                        // checks its StatusText.
                        prs = (PrsDetailsModel)call[0];
                        return Answers.Of<IPrsStatusView>(("Content", node()));
                    }))));
                    b.RegisterInstance(Answers.Of<IRetentionProgressViewFactory>(("CreateStaticRetentionProgressView",
                        view("retention progress", Answers.Of<IRetentionProgressView>(("Content", node()))))));
                    // The fish tank factory returns a tuple: the tank view, the main fish view and
                    // a default FishTankAnimationConfig.
                    b.RegisterInstance(Answers.Of<IFishTankViewFactory>(("CreateFishTankViewWithMainFish", view("fish tank",
                        (Answers.Of<IFishTankView>(("Content", node())), Answers.Of<IMainFishView>(("Content", node())), new FishTankAnimationConfig())))));
                    b.RegisterInstance(Answers.Of<ICatViewFactory>(("CreateCatView", view("cat", Answers.Of<ICatView>(("Content", node()))))));
                    b.RegisterInstance(Answers.Of<IBlitzyFortuneAnimator>());
                    b.RegisterInstance(Answers.Of<IBlitzyFortuneSceneHighlighter>());
                    b.RegisterInstance(Answers.Of<IBlitzyFortuneTopLayerManager>());
                    b.RegisterInstance(Answers.Of<IRegularWheelAnimator>());
                    b.RegisterInstance(Answers.Of<IBlitzyFortuneAnalytics>());
                    b.RegisterInstance(Answers.Of<IInputListener>());
                    b.RegisterInstance(Answers.Of<IRewardsManager>());
                    b.RegisterInstance(Answers.Of<IRewardViewFactory>());
                    b.RegisterInstance(Answers.Of<IRewardDescriptionTextCreator>());
                    b.RegisterInstance(Answers.Of<IRewardConverter>());
                    b.RegisterInstance(Answers.Of<IFeatureFactory>());
                    b.RegisterInstance(Answers.Of<ITriggerFeatureWithSocialLoginCommand>());
                    b.RegisterInstance(Answers.Of<IShowEliteBenefitsCommand>());
                    // Any subscription type gets a new facade with no configured members.
                    b.RegisterInstance<Func<SubscriptionType, ISubscriptionFacade>>(type => Answers.Of<ISubscriptionFacade>());
                    b.RegisterInstance(new GameSession());
                    b.RegisterInstance(new LoadingMonitoringEventAggregator());
                    // A new builder is made on each call, with null dependencies and an empty list
                    // of error converters.
                    b.RegisterInstance<Func<INetworkExecutionStrategyBuilder>>(() =>
                        new NetworkExecutionStrategyBuilder(null, null, null, null, null, null, Array.Empty<IErrorDescriptionToErrorCodeConverter>()));
                    // The real popup, controller factory and create-controller commands are
                    // registered, so controllers are built from this scope.
                    b.Register<IShowPopupCommand, ShowPopupCommand>();
                    b.Register<IControllerFactory, ControllerFactory>();
                    b.Register<ICreateControllerCommand, CreateControllerCommand>();
                }))
                {
                    // The game is initialized before the canvas is added as one of its components.
                    game.Initialize();
                    var canvas = new ContainerNode(game);
                    game.AddComponent(canvas);
                    // The view context uses a new navigation stack, a thread guard on the current
                    // thread and an event stream with null dependencies. Its showing behavior
                    // manager is resolved from the scope.
                    var viewContext = new ViewContext(canvas, new NavigationStack(), new ThreadGuard(new CurrentThreadEnvironment()),
                        new global::EventStream.EventStream(null, null, new EventStreamSettings(), null),
                        scope.Resolve<IShowingBehaviorManager>());
                    // The root controller is built on the canvas and started before RunAsync,
                    // because the bootstrapper receives it as the parent.
                    var root = scope.Resolve<IControllerFactory>().CreateEx<AgeGateTests.Root>().WithCanvas(canvas).WithContext(viewContext).Build();
                    root.Start();
                    var running = scope.Resolve<IBlitzyFortuneBootstrapper>().RunAsync(root, CancellationToken.None);
                    // TickUntil is given the game and the completion check. The run only moves
                    // forward as the game is ticked.
                    await AgeGateTests.TickUntil(game, () => running.IsCompleted);

                    Assert.True(running.IsCompleted);
                    // Awaiting the finished task rethrows any exception the bootstrapper ended
                    // with.
                    await running;
                }
            }

            // The retention progress, fish tank and cat views must have been created in exactly
            // this order. The wheel and PRS views are checked through their own captured values.
            Assert.Equal(new[] { "retention progress", "fish tank", "cat" }, started);
            Assert.Equal("gold", prs.StatusText);
            Assert.True(eliteUnlocked);
            // The tuple compares the wedge count and the first wedge's credits at once. These are
            // 1 and 5, as made by string.Format(Wheel, "Outer", 5).
            Assert.Equal((1, 5), (wheels.OuterWheel.WheelConfiguration.Wedges.Length, wheels.OuterWheel.WheelConfiguration.Wedges[0].PromisedReward.DailyCreditsAmount));
            Assert.Equal(7, wheels.InnerWheel.WheelConfiguration.Wedges[0].PromisedReward.DailyCreditsAmount);
        }

        /// <summary>
        /// The Outer wheel has no collectedRewards and the Inner wheel has one reward of 5.
        /// Enumerate yields only Inner's reward, so Single passes and its amount is 5.
        /// </summary>
        [Fact]
        public void Wheel_collect_answer_gives_the_rewards_of_every_wheel_that_has_some()
        {
            var answer = JsonConvert.DeserializeObject<WheelCollectResponse>(@"{ status: 'ok', collectResult: { collectedRewards: [
                { wheelType: 'Outer' }, { wheelType: 'Inner', collectedRewards: [{ amount: 5 }] }] } }");

            Assert.Equal(5, Assert.Single(answer.Enumerate()).amount);
        }
    }
}
