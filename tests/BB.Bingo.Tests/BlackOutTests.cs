using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.FlowBuilders;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.BlackOut;
using BB.Bingo.RoomModules.BlackOut.Common;
using BB.Bingo.RoomModules.BlackOut.Views;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication.Authentication.Dto;
using Core;
using Ioc;
using Monosyne;
using Monosyne.Scene.V3;
using Xunit;

namespace BB.Bingo.Tests
{
    public class BlackOutTests
    {
        /// <summary>
        /// The curtain over a room holds the room's start until the player presses play, and the room goes on while it
        /// opens; a player who leaves the room before it has opened leaves it without an error. (On one thread, as the game
        /// runs its frames: an error in the room's async void handlers comes back to the test.)
        /// </summary>
        [Fact]
        public void Leaving_the_room_while_its_curtain_opens_leaves_it_without_an_error()
            => Nito.AsyncEx.AsyncContext.Run(LeavesTheRoomWhileTheCurtainOpensAsync);

        private static async Task LeavesTheRoomWhileTheCurtainOpensAsync()
        {
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                new BlackOutModule().Load(b);
                b.Register<BB.Flows.Units.ILifecycleUnitInvokeCommand, BB.Flows.Units.LifecycleUnitInvokeCommand>();
                b.RegisterInstance(new ViewContextFactory((view, tag) => Defaults<IViewContext>.Create()));
                b.RegisterInstance(Defaults<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>.Create());
            }))
            {
                var info = room.Scope.Resolve<IBlackOutInfoProvider>();
                Assert.True(((IModuleCollector)info).Collect(new CityModuleDto { blackout = new BlackOutDto { asset = "curtain" } }).Collected);
                // The curtain's views (their scenes are not part of the game's code): its opening lasts until the test ends it.
                var front = new FrontView(room.Game);
                room.Bootstrap(info.Id, b => b.RegisterInstance<IBlackOutViewsFactory>(new Curtain(front, new BackView(room.Game))));

                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var curtain = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<BlackOutModuleController>(root);
                var start = room.Scope.Resolve<IBingoRoomFlowBuilder>().RoomStartFlowBuilder
                    .Build("StartRoomFlow", new BingoRoomFlowContext(null), CancellationToken.None).RunAsync();
                await BingoScope.Until(() => front.Shown, () => { });
                Assert.False(start.IsCompleted);

                // Play lets the room start while the curtain opens; the player leaves before it has opened.
                front.Play();
                await start;
                root.RemoveController(curtain);
                front.Opening.SetResult(true);
            }
        }

        private sealed class Curtain : IBlackOutViewsFactory
        {
            private readonly IBlackOutFrontView _front;
            private readonly IBlackOutBackView _back;
            public Curtain(IBlackOutFrontView front, IBlackOutBackView back) { _front = front; _back = back; }
            public Task<OperationResult<IBlackOutFrontView>> CreateFrontViewAsync(CancellationToken token) => Task.FromResult(new OperationResult<IBlackOutFrontView>(_front));
            public Task<OperationResult<IBlackOutBackView>> CreateBackViewAsync(CancellationToken token) => Task.FromResult(new OperationResult<IBlackOutBackView>(_back));
        }

        private sealed class FrontView : ContentView, IBlackOutFrontView
        {
            public readonly TaskCompletionSource<bool> Opening = new TaskCompletionSource<bool>();
            public FrontView(Game game) : base(new ContainerNode(game), null) { }
            public bool Shown => Content.Parent != null;
            public event Action PlayButtonClicked = () => { };
            public void Play() => PlayButtonClicked();
            public Task PlayOpenAnimationAsync(CancellationToken token) => Opening.Task;
            public void SetPlayButtonEnabled(bool enabled) { }
        }

        private sealed class BackView : ContentView, IBlackOutBackView
        {
            public BackView(Game game) : base(new ContainerNode(game), null) { }
            public void PlayCurtain() { }
        }
    }
}
