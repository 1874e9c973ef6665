using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.AgeGate;
using BB.Features.AgeGate.Composition;
using BB.Features.AgeGate.View;
using BB.Features.Composition;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Settings;
using BB.Features.Utils;
using BB.Features.Views.Generic;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core.Settings;
using Core.Storage;
using DynamicConfig;
using DynamicConfigTokenizer.YML;
using EventStream;
using Ioc;
using Ioc.Autofac;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Platform;
using Monosyne.Threading;
using Xunit;

namespace BB.Features.Tests
{
    public class AgeGateTests
    {
        /// <summary>
        /// Default limit for TickUntil, measured in wall-clock time. When it runs out TickUntil
        /// just returns without throwing, so callers must check the condition themselves, as
        /// RunAgeGateAsync does with running.IsCompleted.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        // Ticks the engine stand-in's game (it plays showing, hiding and the controllers' frames) until the
        // condition holds or the time is up.
        internal static async Task TickUntil(Game game, Func<bool> condition, TimeSpan? timeout = null)
        {
            var started = DateTime.UtcNow;
            while (!condition() && DateTime.UtcNow - started < (timeout ?? Timeout))
            {
                // Each pass advances the game by 50 ms of game time. The short real delay after it
                // lets the popups' ContinueWith callbacks run on the thread pool before the next
                // check.
                game.Tick(TimeSpan.FromMilliseconds(50));
                await Task.Delay(5);
            }
        }

        internal class TestGame : Game
        {
            public TestGame() : base(null)
            {
                // A 1920x1080 display mode gives the engine a view, so nodes and popups can be
                // laid out and shown without a real window.
                GameView = new PlatformGameView(new DisplayMode(1920, 1080));
            }
        }

        /// <summary>The player's side of the popups: the birth dates they enter and what they were told.</summary>
        private class Player
        {
            /// <summary>
            /// Each date popup shown takes the next date in order. If the gate shows more date
            /// popups than there are queued dates, Dequeue throws.
            /// </summary>
            public readonly Queue<DateTime> BirthDates = new Queue<DateTime>();
            /// <summary>
            /// Each error popup's text, prefixed with the button text it was given.
            /// </summary>
            public readonly List<string> Messages = new List<string>();
            /// <summary>
            /// Counts WithData calls, that is, how many date popups the gate filled. The tests use
            /// it to tell whether the player was asked at all.
            /// </summary>
            public int DatePopups;
        }

        /// <summary>The age gate popup as the player uses it; its scene is not part of the game's code.</summary>
        private class BirthDatePopup : Popup<DateTime>, IAgeGatePopup
        {
            private readonly Player _player;

            public BirthDatePopup(Game game, Player player) : base(new ContainerNode(game), null)
            {
                _player = player;
            }

            /// <summary>
            /// The callback is dropped, and UpdateDays below does nothing, so changing the year or
            /// month never refreshes the day list here.
            /// </summary>
            public IAgeGatePopup WithChangedCallback(Action<IAgeGatePopup, int, int> callback) => this;

            public IAgeGatePopup WithData(AgeGateComponentData[] years, AgeGateComponentData[] months, AgeGateComponentData[] days, int initialYearIndex)
            {
                _player.DatePopups++;
                // The date is taken when the popup gets its data. It is answered once the popup
                // has finished showing.
                var date = _player.BirthDates.Dequeue();
                // DateTime.MinValue stands for the player closing the popup without a date.
                WaitUntilShowedAsync().ContinueWith(_ => { if (date == DateTime.MinValue) Cancel(); else DoClose(date); });
                return this;
            }

            public void UpdateDays(AgeGateComponentData[] days)
            {
            }
        }

        private class ErrorPopup : Popup<Unit>, IAgeGateErrorPopup
        {
            private readonly Player _player;
            private string _button = "";

            public ErrorPopup(Game game, Player player) : base(new ContainerNode(game), null)
            {
                _player = player;
                // The error popup closes itself as soon as it is shown, so the gate goes on
                // without a player tap.
                WaitUntilShowedAsync().ContinueWith(_ => DoClose(Unit.Nothing));
            }

            public IAgeGateErrorPopup WithMessage(string text)
            {
                // The prefix appears only if WithButtonText was called before WithMessage. The
                // "Try again: " and "Exit: " checks in the tests depend on that order.
                _player.Messages.Add(_button + text);
                return this;
            }

            public IAgeGateErrorPopup WithButtonText(string text)
            {
                _button = text + ": ";
                return this;
            }
        }

        internal class ContainerUiFactory : IUiFactory
        {
            private readonly IContainer _container;
            public ContainerUiFactory(IContainer container) => _container = container;
            /// <summary>
            /// Ignores the path and the initialize flag and resolves the view type from the
            /// container. This is how BirthDatePopup and ErrorPopup get their Game and Player. Both
            /// TryCreate overloads always report success.
            /// </summary>
            public TView Create<TView>(bool initialize = true) where TView : IContentView => _container.Resolve<TView>();
            public TView Create<TView>(string path, bool initialize = true) where TView : IContentView => _container.Resolve<TView>();
            public bool TryCreate<TView>(out TView view, bool initialize = true) where TView : IContentView { view = Create<TView>(); return true; }
            public bool TryCreate<TView>(string path, out TView view, bool initialize = true) where TView : IContentView { view = Create<TView>(); return true; }
        }

        internal class NoOverlay : IOverlayFactory, IDisposable
        {
            /// <summary>
            /// Every overlay and spinner call returns this object as its handle, and disposing it
            /// does nothing.
            /// </summary>
            public IDisposable Show(IViewContext viewContext, OverlaySettings settings) => this;
            public IDisposable Show(ContainerNode view, OverlaySettings settings) => this;
            public IDisposable ShowHighlighted(ContainerNode view, OverlaySettings settings, params AbstractNode[] highlightTargets) => this;
            public IDisposable ShowSpinner(ContainerNode view) => this;
            public IDisposable ShowSpinner(ContainerNode view, string text) => this;
            public IDisposable ShowSpinnerWithOverlay(ContainerNode view) => this;
            public void Dispose() { }
        }

        private class Errors : IErrorHandler
        {
            public readonly List<int> Codes = new List<int>();
            /// <summary>
            /// Records only the error code. Nothing is shown, so error handling never blocks the
            /// flow.
            /// </summary>
            public void Handle(ReportableError error) => Codes.Add(error.ErrorCode);
            public Task HandleWithErrorPopupAsync(ReportableError error, IViewContext viewContext, CancellationToken token) { Codes.Add(error.ErrorCode); return Task.CompletedTask; }
            public Task HandleWithErrorPopupAsync(ReportableError error, IViewContext viewContext, CancellationToken token, string message) { Codes.Add(error.ErrorCode); return Task.CompletedTask; }
        }

        /// <summary>
        /// Empty controller that serves as the parent the age gate is added under.
        /// </summary>
        internal class Root : ControllerBase
        {
            protected override void OnInitialize() { }
            protected override void OnStart() { }
            protected override void OnStop() { }
            protected override void OnDispose() { }
        }

        private static async Task<bool> RunAgeGateAsync(string settingsDirectory, Player player, Errors errors)
        {
            var game = new TestGame();
            // The gate is on with two consecutive tries. That is why the minor test expects
            // exactly two date popups before the lockout.
            var config = DynamicConfigFactory.CreateConfig(new YmlDynamicConfigTokenizer(),
                new MemoryStream(Encoding.UTF8.GetBytes("age_gate:\n  enabled: true\n  consecutive_tries: 2\n")));
            // Settings are kept per key as JSON in settingsDirectory. Passing the same directory
            // again carries the earlier run's saved state into this one.
            var settingsProvider = new ApplicationSetttingsProvider(
                new FilePerKeyValueStorage(new XStorage().OpenDirectory(settingsDirectory), new JsonObjectSerializer()));
            var applicationSettings = new ApplicationSettings(settingsProvider, new Random(1));
            // Counts this call as one more launch in the stored settings before the gate runs.
            applicationSettings.LaunchCount.Value++;

            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new AgeGateModule().Load(builder);
                new ShowingBehaviorModule().Load(builder);
                builder.RegisterInstance(config).As<IDynamicConfig>();
                builder.RegisterInstance(settingsProvider);
                builder.RegisterInstance(applicationSettings);
                builder.RegisterInstance(errors).As<IErrorHandler>();
                builder.RegisterInstance(player);
                builder.RegisterInstance<Game>(game);
                // The popups are registered as types, so each resolve through ContainerUiFactory
                // makes a fresh popup bound to the same Player.
                builder.Register<IAgeGatePopup, BirthDatePopup>();
                builder.Register<IAgeGateErrorPopup, ErrorPopup>();
                builder.RegisterDelegate<IUiFactory>(c => new ContainerUiFactory(c.Resolve<IContainer>()));
                builder.RegisterDelegate<IOverlayFactory>(c => new NoOverlay());
                builder.Register<IShowPopupCommand, ShowPopupCommand>();
                builder.Register<IControllerFactory, ControllerFactory>();
                builder.Build();

                game.Initialize();
                var canvas = new ContainerNode(game);
                // Adding the canvas as a game component makes its nodes part of what game.Tick
                // advances.
                game.AddComponent(canvas);
                var viewContext = new ViewContext(canvas, new NavigationStack(), new ThreadGuard(new CurrentThreadEnvironment()),
                    new global::EventStream.EventStream(null, null, new EventStreamSettings(), null),
                    container.Resolve<IShowingBehaviorManager>());
                var factory = container.Resolve<IControllerFactory>();
                var root = factory.CreateEx<Root>().WithCanvas(canvas).WithContext(viewContext).Build();
                // The root is started before the age gate is added under it.
                root.Start();
                var ageGate = factory.CreateEx<AgeGateController>().WithCanvas(canvas).WithContext(viewContext).Build();
                // The task completes with the age gate's outcome, which carries AccessGranted.
                var running = new CreateControllerCommand(factory, new NoOverlay())
                    .AddAndRemoveControllerAsync(root, ageGate, CancellationToken.None);
                // The engine stand-in plays the popups' showing and hiding over frames.
                await TickUntil(game, () => running.IsCompleted);
                Assert.True(running.IsCompleted);
                // The task has already completed here, so the zero-length wait only unwraps its
                // outcome.
                var result = await running.WaitAsync(TimeSpan.Zero);
                Assert.True(result.IsCompleted);
                return result.Result.AccessGranted;
            }
        }

        [Fact]
        public async Task Age_gate_grants_an_adult_and_locks_out_a_minor_after_the_allowed_tries()
        {
            // A fresh temp directory per test keeps saved settings from leaking between tests or
            // runs. The finally block deletes it.
            var root = Path.Combine(Path.GetTempPath(), "g18-agegate-" + Guid.NewGuid().ToString("N"));
            try
            {
                var adult = new Player();
                adult.BirthDates.Enqueue(DateTime.Now.AddYears(-30));
                var errors = new Errors();
                // The adult and the minor use separate subdirectories, so the adult's grant has no
                // effect on the minor's launches.
                Assert.True(await RunAgeGateAsync(Path.Combine(root, "adult"), adult, errors));
                Assert.Empty(adult.Messages);

                var minor = new Player();
                // Two underage dates, one for each allowed try.
                minor.BirthDates.Enqueue(DateTime.Now.AddYears(-10));
                minor.BirthDates.Enqueue(DateTime.Now.AddYears(-12));
                Assert.False(await RunAgeGateAsync(Path.Combine(root, "minor"), minor, errors));
                Assert.Equal(2, minor.DatePopups);
                Assert.Equal(2, minor.Messages.Count);
                // The first failure offers another try. The second uses up the two tries and
                // offers only an exit.
                Assert.StartsWith("Try again: ", minor.Messages[0]);
                Assert.StartsWith("Exit: ", minor.Messages[1]);
                // The same Errors instance spans both players. The adult added no codes, and each
                // of the minor's two failures added one.
                Assert.Equal(new[] { 690, 690 }, errors.Codes);

                // On the next launch the locked-out player is refused without being asked again.
                Assert.False(await RunAgeGateAsync(Path.Combine(root, "minor"), minor, errors));
                // Still 2: on this launch no date popup was shown, and the player was told they
                // are blocked instead.
                Assert.Equal(2, minor.DatePopups);
                Assert.Contains("blocked", minor.Messages[2]);
            }
            finally
            {
                if (Directory.Exists(root)) Directory.Delete(root, true);
            }
        }

        [Fact]
        public void A_player_born_on_1_January_2000_is_17_on_31_December_2017_and_18_the_next_day()
        {
            // Only completed years count. On 31 Dec 2017 the 18th birthday, 1 Jan 2018, has not
            // come yet, so the result is 17; one day later it is 18.
            Assert.Equal(17, AgeGateVerifier.GetFullYears(new DateTime(2000, 1, 1), new DateTime(2017, 12, 31)));
            Assert.Equal(18, AgeGateVerifier.GetFullYears(new DateTime(2000, 1, 1), new DateTime(2018, 1, 1)));
        }

        [Fact]
        public async Task Closing_the_age_popup_refuses_access_without_a_failed_try_and_the_next_launch_asks_again()
        {
            var root = Path.Combine(Path.GetTempPath(), "g18-agegate-" + Guid.NewGuid().ToString("N"));
            try
            {
                var player = new Player();
                // The first launch closes the popup without a date. The adult date is kept for the
                // second launch.
                player.BirthDates.Enqueue(DateTime.MinValue);
                player.BirthDates.Enqueue(DateTime.Now.AddYears(-30));
                var errors = new Errors();
                Assert.False(await RunAgeGateAsync(root, player, errors));
                Assert.Equal(1, player.DatePopups);
                Assert.Empty(player.Messages);
                // No error popup and no error code, so closing the popup did not count as a failed
                // try.
                Assert.Empty(errors.Codes);

                // Same directory, so this is the next launch. It asks again, takes the adult date
                // and grants access.
                Assert.True(await RunAgeGateAsync(root, player, errors));
                Assert.Equal(2, player.DatePopups);
            }
            finally
            {
                if (Directory.Exists(root)) Directory.Delete(root, true);
            }
        }

        [Fact]
        public void The_age_exit_popup_frame_takes_the_size_of_its_content_and_the_frame_around_it()
        {
            var game = new TestGame();
            game.Initialize();
            var scenes = new ContentManager(game, null);
            var title = TournamentsTests.Answers.Of<IFrameTitleView>(("Content", new LinearLayoutGroupNode(game)));
            var frame = new PopupFrame(scenes.Load<ContainerNode>("frame.object"), null, TournamentsTests.Answers.Of<IFrameTitleViewFactory>(("Create", title)));
            // The frame's scene puts 40 pixels across and 60 down around its content placeholder.
            frame.Content.BoundingRect = new Rectangle(0, 0, 540, 360);
            // A 500x300 placeholder inside 540x360 content leaves a margin of 40 across and 60
            // down.
            frame.Content.FindById<ControlNode>("content_placeholder").BoundingRect = new Rectangle(0, 0, 500, 300);
            var content = scenes.Load<ContainerNode>("age_gate_exit.object");
            content.BoundingRect = new Rectangle(0, 0, 400, 200);

            var popup = new AgeGateErrorPopup(content, null,
                TournamentsTests.Answers.Of<IUiFactory>(("Create", frame)), TournamentsTests.Answers.Of<IPopupKeyboardSettings>());

            // The popup's frame is its 400x200 content plus those margins: 400 + 40 = 440 and 200
            // + 60 = 260.
            Assert.Equal(new Rectangle(0, 0, 440, 260), popup.Content.BoundingRect);
        }
    }
}
