using System;
using BB.Assets;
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
        private class TestGame : Game
        {
            public TestGame() : base(null)
            {
            }
        }

        /// <summary>
        /// A view over one node of the engine stand-in's scene.
        /// </summary>
        private class HudView : IContentView
        {
            public HudView(Game game)
            {
                Content = new ContainerNode(game) { Id = "hud" };
            }

            public ContainerNode Content { get; }

            public bool IsDisposed => Content.IsDisposed;

            public T AddOwnership<T>(T obj) where T : IDisposable
            {
                Content.AddOwnership(obj);
                return obj;
            }

            public T RemoveOwnership<T>(T obj) where T : IDisposable
            {
                Content.RemoveOwnership(obj);
                return obj;
            }

            public void Dispose() => Content.Dispose();
        }

        public class HudController : ControllerBase
        {
            private readonly string _title;
            private HudView _view;

            public HudController(string title)
            {
                _title = title;
            }

            public IContentView View => _view;

            public string Title => _title;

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

        [Fact]
        public void Factory_builds_a_controller_that_shows_its_view_while_running_under_a_parent()
        {
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                builder.Register<IControllerFactory, ControllerFactory>();
                builder.Register<RootController>();
                builder.Register<HudController>();
                builder.Build();
                var factory = container.Resolve<IControllerFactory>();
                var canvas = new ContainerNode(new TestGame());

                var root = factory.CreateEx<RootController>().WithCanvas(canvas).Build();
                root.Start();
                var hud = factory.CreateEx<HudController, string>("coins").WithCanvas(canvas).Build();
                Assert.Equal(ControllerState.Initialized, hud.State);
                Assert.Equal("coins", hud.Title);

                root.AddController(hud);
                Assert.Equal(ControllerState.Running, hud.State);
                Assert.Contains(hud.View.Content, canvas.Children);

                root.RemoveController(hud);
                Assert.Equal(ControllerState.Disposed, hud.State);
                Assert.DoesNotContain(hud.View.Content, canvas.Children);
                Assert.True(hud.View.IsDisposed);
            }
        }
    }
}
