/*
 * Opens the holiday album through the open album command inside an authenticated scope. It checks
 * that the main page shows each set from the server's data answer with its name and sticker
 * counts, and that closing the page ends the command. The album API answers with one open album of
 * two sets. The resource command hands back a popup that only records the page it holds. The main
 * page view records each SetSetData call and keeps the handler added to CloseClicked. The game is
 * ticked until both sets are shown and the close handler is known; the handler is then called, and
 * ticking continues until the command's task completes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Albums;
using BB.Features.Albums.Common;
using BB.Features.Albums.Common.Analytics;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Layout;
using BB.Features.Albums.Common.Layout.Common.Views;
using BB.Features.Albums.Common.Layout.Infra;
using BB.Features.Albums.Common.Layout.Main.Views;
using BB.Features.Albums.Common.Layout.Views;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Status;
using BB.Features.Albums.Composition;
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Communication;
using BB.Features.Composition;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.GameStates;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Commands;
using BB.Features.User.Models;
using BB.Features.Utils;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Ioc;
using Ioc.Autofac;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Threading;
using Xunit;
using Answers = BB.Features.Tests.TournamentsTests.Answers;

namespace BB.Features.Tests
{
    public class AlbumsTests
    {
        /// <summary>The album's popup, which holds the page shown.</summary>
        private class AlbumPopup : PopupViewBase<Unit>, IAlbumPopup
        {
            public AlbumPopup(Game game) : base(new ContainerNode(game), null)
            {
            }

            /// <summary>
            /// SetPage and SwapPagesAsync both assign this, so the test sees the page whichever way
            /// the album shows it. Open and close animations finish at once.
            /// </summary>
            public IAlbumPageView Page;
            public void ChangeBackButtonBehaviour(bool backNavigationEnabled) { }
            public void SetPage(IAlbumPageView view) => Page = view;
            public Task SwapPagesAsync(IAlbumPageView newView, NavigationDirection direction) { Page = newView; return Task.CompletedTask; }
            public Task PlayOpenAnimationAsync() => Task.CompletedTask;
            public Task PlayCloseAnimationAsync() => Task.CompletedTask;
            public void UnmuteMusic() { }
            public void MuteMusic() { }
        }

        [Fact]
        public async Task The_users_album_shows_its_sets_and_their_stickers_from_the_servers_answer()
        {
            var game = new AgeGateTests.TestGame();
            // Set 1 holds 3 of 9 stickers and set 2 holds 0 of 9. These counts, with the names
            // from the set configs, are what the page must show.
            var answer = new GetDataResponse
            {
                album = new Album
                {
                    status = new AlbumStatusDto { album_id = (int)AlbumId.Holiday, status = AlbumStatus.Open },
                    inflow = new Inflow(),
                    progress = new Progress { album = 0.25, sets = new[] { new Set { set_id = 1, current_amount = 3, total_amount = 9 }, new Set { set_id = 2, current_amount = 0, total_amount = 9 } } },
                    completions = new Completions { sets = new[] { new SetState { set_id = 1 }, new SetState { set_id = 2 } } },
                    sets = new[] { new SetConfigDto { set_id = 1, name = "Snow", stickers = new StickerDto[0] }, new SetConfigDto { set_id = 2, name = "Gifts", stickers = new StickerDto[0] } },
                },
                album_stickers = new[] { new AlbumSticker { sticker_id = 11, amount = 1 } },
            };
            var shown = new List<SetViewModel>();
            // Filled when a handler is added to the page's close event; calling it plays the
            // player closing the album.
            Action close = null;
            // SetSetData calls are recorded in the order they arrive, and the later assert expects
            // set 1 before set 2.
            var page = Answers.Of<IUserAlbumMainPageView>(("Content", new ContainerNode(game)),
                ("ActionBar", Answers.Of<IActionBarView>()), ("TrophyView", Answers.Of<ITrophyView>()), ("RecompleteView", Answers.Of<IRecompleteView>()),
                ("SetSetData", (Func<object[], object>)(a => { shown.Add((SetViewModel)a[0]); return null; })),
                ("add_CloseClicked", (Func<object[], object>)(a => close = (Action)a[0])));
            var popup = new AlbumPopup(game);

            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new AlbumsModule().Load(builder);
                new ShowingBehaviorModule().Load(builder);
                builder.RegisterInstance<Game>(game);
                builder.Build();

                // Album services are registered in the scope named Authenticated, which is opened
                // after the root container is built.
                using (var scope = container.OpenScope("Authenticated", b =>
                {
                    // The answer comes back through Task.Run, so the data arrives asynchronously
                    // rather than already complete.
                    b.RegisterInstance(Answers.Of<IAlbumApi>(("GetDataAsync", (Func<object[], object>)(a => Task.Run(() => answer)))));
                    b.RegisterInstance(Answers.Of<ICreateResourceCommand>(("ExecuteAsync", Task.FromResult(new OperationResult<IAlbumPopup>(popup)))));
                    b.RegisterInstance(Answers.Of<IDownloadRemoteResourceCommand>(("DownloadAsync", Task.FromResult(true))));
                    b.RegisterInstance(page);
                    b.RegisterInstance(Answers.Of<ISceneHolder>());
                    b.RegisterInstance(Answers.Of<IFeaturedSystemGameConfigs>());
                    // Taking the modal state succeeds with a disposable that does nothing.
                    b.RegisterInstance(Answers.Of<IGameStateManager>(("WaitAndSetModalStateAsync", Task.FromResult(new OperationResult<IDisposable>(new AgeGateTests.NoOverlay())))));
                    b.RegisterInstance(new GameSession { UserProfile = new UserProfileModel { UserName = "me" } });
                    // The network strategy builder is made with nulls and no error converters; the
                    // album API above is answered directly.
                    b.RegisterInstance<Func<INetworkExecutionStrategyBuilder>>(() =>
                        new NetworkExecutionStrategyBuilder(null, null, null, null, null, null, Array.Empty<IErrorDescriptionToErrorCodeConverter>()));
                    b.RegisterInstance<IOverlayFactory>(new AgeGateTests.NoOverlay());
                    b.RegisterDelegate<IUiFactory>(c => new AgeGateTests.ContainerUiFactory(c.Resolve<IContainer>()));
                    b.RegisterInstance(Answers.Of<IFeaturedDocksBadgeDataRepository>());
                    b.RegisterInstance(Answers.Of<IFeaturedTriggeringSystem>());
                    b.RegisterInstance(Answers.Of<IErrorHandler>());
                    b.RegisterInstance(Answers.Of<IGameInstrumentationFacade>());
                    b.RegisterInstance(Answers.Of<global::EventStream.IEventStream>());
                    b.Register<IShowPopupCommand, ShowPopupCommand>();
                    b.Register<IControllerFactory, ControllerFactory>();
                    b.Register<ICreateControllerCommand, CreateControllerCommand>();
                }))
                {
                    game.Initialize();
                    var canvas = new ContainerNode(game);
                    game.AddComponent(canvas);
                    var viewContext = new ViewContext(canvas, new NavigationStack(), new ThreadGuard(new CurrentThreadEnvironment()),
                        new global::EventStream.EventStream(null, null, new global::EventStream.EventStreamSettings(), null),
                        scope.Resolve<IShowingBehaviorManager>());
                    var root = scope.Resolve<IControllerFactory>().CreateEx<AgeGateTests.Root>().WithCanvas(canvas).WithContext(viewContext).Build();
                    root.Start();
                    // The command is started but not awaited yet; it makes progress as the game is
                    // ticked.
                    var running = scope.Resolve<IOpenAlbumCommand>().ExecuteAsync(root, AlbumId.Holiday, NavigationState.Main, OpenAlbumSource.FeaturedDock, viewContext);
                    // Shorthand that ticks this test's game with the default timeout.
                    Task Until(Func<bool> condition) => AgeGateTests.TickUntil(game, condition);

                    // Both conditions are waited for, since the sets may be shown before or after
                    // the close handler is added.
                    await Until(() => shown.Count == 2 && close != null);
                    // The popup must hold the registered main page view and not some other page.
                    Assert.Same(page, popup.Page);
                    // Each tuple compares, in order, the set's id, name, current amount and total
                    // amount.
                    Assert.Equal(new[] { (1, "Snow", 3, 9), (2, "Gifts", 0, 9) }, shown.ConvertAll(s => (s.Id, s.Name, s.CurrentAmount, s.TotalAmount)));

                    // The player closes the album.
                    close();
                    await Until(() => running.IsCompleted);
                    Assert.True(running.IsCompleted);
                    // Awaiting surfaces any exception the command ended with.
                    await running;
                }
            }
        }
    }
}
