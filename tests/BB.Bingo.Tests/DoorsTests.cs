/*
 * Covers the doors module in four cases. The first follows a round's progress bar through a
 * collected-mode daub and a server summary that records the starting stage. The second shows that
 * a daub made while the bar view is still loading is applied once the view arrives. The third
 * shows that a summary carrying steps and doors makes the room's mini-game factory create a
 * DoorsMiniGame. The fourth shows that a directly built DoorsMiniGame whose view factory yields no
 * world view still finishes showing and playing. The first two share the same setup: the module, a
 * BingoSession whose round state the test sets, a rank panel, and a collected init at stage 3 of
 * 5.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomModules.Doors;
using BB.Bingo.RoomModules.Doors.Common;
using BB.Bingo.RoomModules.Doors.RoundProgressBar;
using BB.Commands;
using BB.Controllers;
using BB.Device;
using BB.Features.BingoGame;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Composition.Infra;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Resources;
using Core;
using Ioc;
using Monosyne.Scene.V3;
using Xunit;

namespace BB.Bingo.Tests
{
    public class DoorsTests
    {
        [Fact]
        public async Task The_doors_module_bootstrapped_by_its_id_moves_its_round_bar_a_door_a_daub_and_the_servers_summary_keeps_the_stage_the_round_began_at()
        {
            // The session is kept so the test can set the round's state to Running after the
            // round-starting event.
            var session = new BB.Bingo.Common.Session.BingoSession(new BB.Bingo.Room.Common.Communication.Models.RoomModel { CityId = 1 }, id => Defaults<BB.Features.City.ICityFacade>.Create(), new BB.Features.Communication.GameSession());
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                new DoorsModule(Defaults<IDeviceInfo>.Create()).Load(b);
                // The game's services kept outside the doors: the asset downloads, the room's session,
                // the bar's promo timer, the buy-card indicator's views and the bar's scene (not part of the game's code).
                b.RegisterInstance(Defaults<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>.With(("DownloadAsync", Task.FromResult(true))));
                b.RegisterInstance<BB.Bingo.Common.Session.IBingoSession>(session);
                b.RegisterInstance(Defaults<BB.Bingo.RoomModules.RoundEvents.Promo.Badges.Round.IRoundPromoBadgeViewPresenter>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.IPurchaseBundlesIndicatorViewFactory>.Create());
                // The bar view is returned at once, so the bar is shown as soon as the round
                // starts.
                b.RegisterInstance(Defaults<ICreateResourceCommand>.With(("ExecuteAsync", Task.FromResult(new OperationResult<IDoorsRoundProgressBarViewMobile>(Defaults<IDoorsRoundProgressBarViewMobile>.Create())))));
            }))
            {
                var events = room.Scope.Resolve<BingoEventAggregator>();
                // The rank panel the bar joins at the top.
                var layout = (IBingoRoomLayoutView)room.Scope.ResolveKeyed(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
                layout.RegisterView<IRankView, BB.Bingo.RoomBasis.Ranks.LeaderBoard.Board.Views.NullRanksView>("user_list");
                // The member names are given as the view declares them, and both top-layout calls
                // report success.
                layout.SetView(Defaults<IRankView>.With(("TryAddToTopLayotuItem", true), ("TryRemoveItemFromTopLayout", true), ("Content", new ContainerNode(room.Game))));

                // The city modules turn the doors on: stage 3 of a 5-door bar.
                var doors = room.Scope.Resolve<IDoorsInfoProvider>();
                // init sets the bar at value 3 with size 5, and itemsOnCards must be present even
                // though it is empty.
                Assert.True(((IModuleCollector)doors).Collect(new CityModuleDto { doors_infinity = new DoorsDto { init = new DoorsInitDto
                {
                    skinName = "halls", progressBarSize = 5, progressBarValue = 3, itemsOnCards = new Dictionary<int, Dictionary<int, ItemsOnCardsDto>>()
                } } }).Collected);

                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var module = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<ModuleLifecycleController, ModuleLifecycleController.Parameters>(
                    root, new ModuleLifecycleController.Parameters(new ModuleModel(doors.Id, doors.Type)), null, null, room.Canvas);
                await module.LoadAsync(CancellationToken.None);

                // The round runs and its bar is up: a daubed door moves the bar a stage.
                events.Room.UserRoundStarting.Raise();
                session.Round.State = BingoRoundState.Running;
                // The cell is a collected-mode cell, which is what moves the bar from 3 to 4.
                events.Room.ValidDaubProcessed.Raise(Defaults<ICardCell>.With(("WithCollectedMode", true)));
                Assert.Equal(4, doors.RoundModel.RoundBar.ProgressBarValue);

                // The round's result: the server's summary brings the bar's stage, and the bar remembers
                // the stage the player began the rounds at.
                ((IModuleCollector)doors).Collect(new CityModuleDto { doors_infinity = new DoorsDto { summary = new DoorsSummaryDto
                {
                    progressBarSize = 5, progressBarValue = 4, itemsOnCards = new Dictionary<int, Dictionary<int, ItemsOnCardsDto>>()
                } } });
                Assert.Equal((4, 3), (doors.RoundModel.RoundBar.ProgressBarValue, doors.RoundModel.RoundBar.PreviousProgressBarValue));
                // This summary carries no steps or doors, and MiniGameModel stays null.
                Assert.Null(doors.MiniGameModel);
                root.RemoveController(module);
                // Errors.Codes being empty shows that no error was recorded anywhere in the run.
                Assert.Empty(room.Errors.Codes);
            }
        }

        /// <summary>A door daubed while the round bar is still loading flies to the bar once it is shown, with no later daub.</summary>
        [Fact]
        public async Task A_door_daubed_while_the_round_bar_loads_moves_the_bar_once_it_is_shown()
        {
            var session = new BB.Bingo.Common.Session.BingoSession(new BB.Bingo.Room.Common.Communication.Models.RoomModel { CityId = 1 }, id => Defaults<BB.Features.City.ICityFacade>.Create(), new BB.Features.Communication.GameSession());
            // The bar's scene is still downloading when the round starts.
            var barLoad = new TaskCompletionSource<OperationResult<IDoorsRoundProgressBarViewMobile>>();
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                new DoorsModule(Defaults<IDeviceInfo>.Create()).Load(b);
                b.RegisterInstance(Defaults<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>.With(("DownloadAsync", Task.FromResult(true))));
                b.RegisterInstance<BB.Bingo.Common.Session.IBingoSession>(session);
                b.RegisterInstance(Defaults<BB.Bingo.RoomModules.RoundEvents.Promo.Badges.Round.IRoundPromoBadgeViewPresenter>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.IPurchaseBundlesIndicatorViewFactory>.Create());
                // Every resource request returns this same pending task.
                b.RegisterInstance(Defaults<ICreateResourceCommand>.With(("ExecuteAsync", barLoad.Task)));
            }))
            {
                var events = room.Scope.Resolve<BingoEventAggregator>();
                var layout = (IBingoRoomLayoutView)room.Scope.ResolveKeyed(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
                layout.RegisterView<IRankView, BB.Bingo.RoomBasis.Ranks.LeaderBoard.Board.Views.NullRanksView>("user_list");
                layout.SetView(Defaults<IRankView>.With(("TryAddToTopLayotuItem", true), ("TryRemoveItemFromTopLayout", true), ("Content", new ContainerNode(room.Game))));

                // Stage 3 of a 5-door bar.
                var doors = room.Scope.Resolve<IDoorsInfoProvider>();
                Assert.True(((IModuleCollector)doors).Collect(new CityModuleDto { doors_infinity = new DoorsDto { init = new DoorsInitDto
                {
                    skinName = "halls", progressBarSize = 5, progressBarValue = 3, itemsOnCards = new Dictionary<int, Dictionary<int, ItemsOnCardsDto>>()
                } } }).Collected);

                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var module = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<ModuleLifecycleController, ModuleLifecycleController.Parameters>(
                    root, new ModuleLifecycleController.Parameters(new ModuleModel(doors.Id, doors.Type)), null, null, room.Canvas);
                await module.LoadAsync(CancellationToken.None);

                // The round runs and a door is daubed while the bar's scene is still loading.
                events.Room.UserRoundStarting.Raise();
                session.Round.State = BingoRoundState.Running;
                events.Room.ValidDaubProcessed.Raise(Defaults<ICardCell>.With(("WithCollectedMode", true)));
                // With no bar shown yet, the daub has not moved the value from 3.
                Assert.Equal(3, doors.RoundModel.RoundBar.ProgressBarValue);

                // The scene arrives and the bar is shown: the waiting door moves it a stage.
                barLoad.SetResult(new OperationResult<IDoorsRoundProgressBarViewMobile>(Defaults<IDoorsRoundProgressBarViewMobile>.Create()));
                // Waits until the value reaches 4; the second delegate does nothing.
                await BingoScope.Until(() => doors.RoundModel.RoundBar.ProgressBarValue == 4, () => { });

                root.RemoveController(module);
                Assert.Empty(room.Errors.Codes);
            }
        }

        /// <summary>A round whose summary brings the doors mini game creates it through the room's mini game factory.</summary>
        [Fact]
        public async Task The_summarys_doors_mini_game_is_created()
        {
            // Only the module's own registrations are present; the mini game's services are added
            // through Bootstrap below.
            using (var room = new BingoScope(new RoomServer(), b => new DoorsModule(Defaults<IDeviceInfo>.Create()).Load(b)))
            {
                var doors = room.Scope.Resolve<IDoorsInfoProvider>();
                ((IModuleCollector)doors).Collect(new CityModuleDto { doors_infinity = new DoorsDto { init = new DoorsInitDto { skinName = "halls", progressBarSize = 5, itemsOnCards = new Dictionary<int, Dictionary<int, ItemsOnCardsDto>>() } } });
                ((IModuleCollector)doors).Collect(new CityModuleDto { doors_infinity = new DoorsDto { summary = new DoorsSummaryDto
                {
                    progressBarSize = 5, progressBarValue = 5, timeLimit = 10, steps = new[] { new DoorsMinigameStepDto { multiplier = 2 } },
                    doors = new[] { new DoorsMinigameLevelDto { level = 1, doors = new[] { new DoorsMinigameLevelItemDto { current = 1 } } } },
                    itemsOnCards = new Dictionary<int, Dictionary<int, ItemsOnCardsDto>>()
                } } });
                // The module's bootstrap registrations join the room's scope as the module's lifecycle controller adds them.
                room.Bootstrap(doors.Id, b =>
                {
                    b.RegisterInstance(Defaults<BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame.IMiniGamePromoViewFactory>.Create());
                    b.RegisterInstance(Defaults<BB.Features.Rewards.IRewardViewFactory>.Create());
                    b.RegisterInstance(Defaults<BB.Messaging.IMessenger>.Create());
                    b.RegisterInstance(Defaults<BB.Features.CityEvents.ICityEventsEventsProducer>.Create());
                    b.RegisterInstance(Defaults<ICreateResourceCommand>.With(("ExecuteAsync", Task.FromResult(new OperationResult<BB.Bingo.RoomModules.Doors.MiniGame.Views.IDoorsMiniGameView>(Defaults<BB.Bingo.RoomModules.Doors.MiniGame.Views.IDoorsMiniGameView>.Create())))));
                });
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();

                // The root is built but never started, and the factory receives it as the parent.
                var created = await room.Scope.Resolve<BB.Bingo.RoomBasis.RoundMiniGames.Common.IRoundMiniGameFactory>().CreateAsync(root, CancellationToken.None);

                Assert.IsType<BB.Bingo.RoomModules.Doors.MiniGame.DoorsMiniGame>(created.Result);
            }
        }

        /// <summary>The doors mini game whose first world's scene does not load ends its play without a pick instead of failing.</summary>
        [Fact]
        public async Task A_doors_mini_game_whose_first_world_does_not_load_ends_its_play()
        {
            // Built directly rather than from a summary: one step (2, 0, false) and one level
            // numbered 1 with no items.
            var model = new BB.Bingo.RoomModules.Doors.Common.Models.DoorsMiniGameModel(10,
                new[] { new BB.Bingo.RoomModules.Doors.Common.Models.DoorsMiniGameStepModel(2, 0, false) },
                new[] { new BB.Bingo.RoomModules.Doors.Common.Models.DoorsMiniGameLevelModel(1, new BB.Bingo.RoomModules.Doors.Common.Models.DoorsMiniGameLevelItemModel[0]) });
            // The view factory's world view comes back empty. Errors is a real instance, and the
            // last argument is null.
            var game = new BB.Bingo.RoomModules.Doors.MiniGame.DoorsMiniGame(model, Defaults<BB.Bingo.RoomModules.Doors.MiniGame.Views.IDoorsMiniGameView>.Create(),
                Defaults<BB.Bingo.Common.MiniGame.Timer.IMiniGameTimer>.Create(), () => Defaults<BB.Bingo.Room.Common.Promo.IPromosManager>.Create(),
                Defaults<BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame.IMiniGamePromoViewFactory>.Create(),
                Defaults<BB.Bingo.RoomModules.Doors.MiniGame.Factories.IDoorsMiniGameViewsFactory>.Create(), Defaults<BB.Bingo.RoomModules.Doors.MiniGame.IDoorsAnimator>.Create(),
                Defaults<BB.Bingo.RoomModules.Doors.MiniGame.Factories.IDoorsPickManagerFactory>.Create(), Defaults<BB.Bingo.RoomModules.Doors.Common.Communication.Services.IDoorsCommunicationService>.Create(),
                new Errors(), Defaults<IDoorsInfoProvider>.Create(), null);

            // The world's download gives no view (the blank factory's result).
            await game.OnShowingAsync(CancellationToken.None);
            await game.PlayGameAsync(CancellationToken.None);
        }
    }
}
