/*
 * Exercises the controller lifecycle of initialize, start, stop and dispose in two ways. The first
 * path uses CreateControllerCommand.AddAndRemoveControllerAsync. It runs a result-bearing
 * controller under a running parent and removes it once the controller answers or declines. The
 * second path builds controllers through a container-registered factory, with a canvas and
 * constructor arguments. HudController ties its view to the lifecycle hooks: the view is created
 * on initialize, put on the canvas on start, taken off on stop and disposed on dispose. This lets
 * the test watch the controller's state through the canvas's children.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using Ioc;
using Ioc.Autofac;
using Monosyne;
using Monosyne.Scene.V3;
using Xunit;

namespace BB.Tests
{
    public class ControllerTests
    {
        /// <summary>
        /// Gives scene nodes a Game to be built with; the base constructor receives null.
        /// </summary>
        private class TestGame : Game
        {
            public TestGame() : base(null)
            {
            }
        }

        /// <summary>
        /// A view over one node of the engine stand-in's scene.
        /// </summary>
        private class HudView : ContentView
        {
            public HudView(Game game) : base(new ContainerNode(game) { Id = "hud" }, null)
            {
            }
        }

        public class HudController : ControllerBase
        {
            private readonly string _title;
            /// <summary>
            /// Null until OnInitialize runs, so OnStart, OnStop and OnDispose rely on
            /// initialization having happened first.
            /// </summary>
            private HudView _view;

            public HudController(string title)
            {
                _title = title;
            }

            public IContentView View => _view;

            public string Title => _title;

            /// <summary>
            /// Reads Canvas.Game, so the canvas must be set before initialization; in the factory
            /// test WithCanvas supplies it before Build.
            /// </summary>
            protected override void OnInitialize() => _view = new HudView(Canvas.Game);

            protected override void OnStart() => Canvas.AddChild(_view.Content);

            protected override void OnStop() => Canvas.RemoveChild(_view.Content);

            protected override void OnDispose() => _view.Dispose();
        }

        public class RootController : ControllerBase
        {
            protected override void OnInitialize()
            {
            }

            protected override void OnStart()
            {
            }

            protected override void OnStop()
            {
            }

            protected override void OnDispose()
            {
            }
        }

        /// <summary>
        /// Answer ends the controller's result through Complete, and Decline ends it through
        /// Cancel; the first test checks both outcomes.
        /// </summary>
        public class AskController : ControllerWithResultBase<int>
        {
            public void Answer(int value) => Complete(value);

            public void Decline() => Cancel();

            protected override void OnInitialize()
            {
            }

            protected override void OnStart()
            {
            }

            protected override void OnStop()
            {
            }

            protected override void OnDispose()
            {
            }
        }

        [Fact]
        public async Task Command_runs_a_controller_with_result_under_its_parent_until_it_answers()
        {
            // The command gets a factory with no container; this test only hands it controllers it
            // has already created.
            var command = new CreateControllerCommand(new ControllerFactory(null), null);
            var root = new RootController();
            root.Initialize();
            // The root must be running; adding a child under it starts the child, which the
            // Running assert below relies on.
            root.Start();

            var ask = new AskController();
            ask.Initialize();
            // Not awaited yet: the task stays pending while ask runs, until Answer or Decline ends
            // it.
            var answered = command.AddAndRemoveControllerAsync(root, ask, CancellationToken.None);
            Assert.Equal(ControllerState.Running, ask.State);
            ask.Answer(42);
            var result = await answered;
            Assert.True(result.IsCompleted);
            Assert.Equal(42, result.Result);
            // Once answered, the command removes ask from its parent, which disposes it.
            Assert.Equal(ControllerState.Disposed, ask.State);

            var declined = new AskController();
            declined.Initialize();
            var cancelled = command.AddAndRemoveControllerAsync(root, declined, CancellationToken.None);
            declined.Decline();
            // A declined controller yields a result whose IsCompleted is false, and it is still
            // disposed afterwards.
            Assert.False((await cancelled).IsCompleted);
            Assert.Equal(ControllerState.Disposed, declined.State);
        }

        [Fact]
        public void Factory_builds_a_controller_that_shows_its_view_while_running_under_a_parent()
        {
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                builder.Register<IControllerFactory, ControllerFactory>();
                builder.Register<RootController>();
                // HudController's string constructor argument is not registered;
                // CreateEx<HudController, string> passes it at build time.
                builder.Register<HudController>();
                builder.Build();
                var factory = container.Resolve<IControllerFactory>();
                var canvas = new ContainerNode(new TestGame());

                var root = factory.CreateEx<RootController>().WithCanvas(canvas).Build();
                root.Start();
                var hud = factory.CreateEx<HudController, string>("coins").WithCanvas(canvas).Build();
                // Build initializes the controller but does not start it; it only starts when
                // added under a running parent.
                Assert.Equal(ControllerState.Initialized, hud.State);
                Assert.Equal("coins", hud.Title);

                root.AddController(hud);
                Assert.Equal(ControllerState.Running, hud.State);
                Assert.Contains(hud.View.Content, canvas.Children);

                // Removal both stops and disposes, so the content leaves the canvas and the view
                // is disposed in one step.
                root.RemoveController(hud);
                Assert.Equal(ControllerState.Disposed, hud.State);
                Assert.DoesNotContain(hud.View.Content, canvas.Children);
                Assert.True(hud.View.IsDisposed);
            }
        }
    }
}
