using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.App.Facelift.UserInterface;
using BB.App.Facelift.UserInterface.Common;
using BB.App.Facelift.UserInterface.Widgets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication.GamesStats.Api;
using BB.Features.Communication.GamesStats.Dto;
using BB.Features.Composition.Infra;
using BB.Features.Events;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Dtos;
using BB.Features.Tests;
using Ioc;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Xunit;
using Answers = BB.Features.Tests.TournamentsTests.Answers;

namespace BB.App.Tests
{
    public class FeaturedDeckTests
    {
        /// <summary>The lobby the deck opens over: it takes the events the deck passes on.</summary>
        private class Lobby : AgeGateTests.Root
        {
            public readonly List<IEvent> Events = new List<IEvent>();

            protected override bool HandleEvent(IEvent e)
            {
                Events.Add(e);
                return true;
            }
        }

        /// <summary>
        /// The lobby's featured deck as the lobby opens it: FeaturedController (which the lobby's UserInterfaceController starts
        /// in the player's scope of the game's composition) loads the server's bingo dock, a tap on the main boat refreshes the
        /// deck cities' players counts from the games stats API and opens FeaturedDeckController; its popup shows the deck's city
        /// as a card with that count, and the card's play button asks the lobby for the city's postcard.
        /// </summary>
        [Fact]
        public Task The_lobbys_main_boat_opens_the_featured_deck_with_the_citys_players_count_and_its_play_button_asks_for_the_citys_postcard()
        {
            var asked = new List<int[]>();
            return MapAndGamesTests.InPlayerScope(b =>
            {
                b.RegisterController<Lobby>();
                // The games stats server: 250 players in Paris.
                b.RegisterInstance(Answers.Of<IGamesStatsApi>(("GetStatsAsync", (Func<object[], object>) (args =>
                {
                    asked.Add((int[]) args[1]);
                    return Task.FromResult(new GamesStatsResponse { payload = new GamesStatsPayloadDto { gameStatsItems = new[] { new GamesStatsItemsDto { cityId = 11, playersCount = 250 } } } });
                }))));
            }, async (game, auth, hud, viewContext, canvas, selected) =>
            {
                // The server's featured docks: the bingo deck's one tab holds Paris.
                ItemDto Paris() => new ItemDto { id = 11, type = "city", data = new DataDto() };
                FeaturedDockDto Dock(TabDto[] tabs) => new FeaturedDockDto { tabs = tabs, collapsed_dock = new CollapsedDockDto { items = new ItemDto[0] } };
                auth.Resolve<IFeaturedDocksCollector>().Collect(new FeaturedDocksDto
                {
                    bingo = Dock(new[] { new TabDto { id = 1, label = "Cities", pages = new[] { new PageDto { items = new[] { Paris() } } } } }),
                    slots = Dock(new TabDto[0])
                }, 0);
                // The boats', the deck's scenes and the cards' stars (blank: the art is not part of the game's code).
                foreach (var path in new[] { "BB/lobby/fd_boats", "dynamic/hud/fd_screen_facelift/featured_menu_facelift", "builtin/features/city_stars_indicator" })
                    auth.Resolve<ContentSystem.IDymanicContentRegistrar>().RegisterContent(path,
                        new BB.Assets.ContentBuilder(game).Build(new Monosyne.Storage.FileStorage(System.IO.Path.GetTempPath()), ""));
                // The static data's power-ups whose icons the featured system's rewards show (Pirate 15, Lightning 16).
                auth.Resolve<BB.Features.Communication.StaticData.IStaticDataCollector>().Collect(new[] { "15", "16" }
                    .Select(id => new BB.Features.Communication.StaticData.Dto.PowerupDto { id = id, icon = "placeholder" }).ToArray());
                var commands = auth.Resolve<ICreateControllerCommand>();
                var lobby = commands.CreateAndAddController<Lobby>(hud, viewContext: viewContext, canvas: canvas);
                // The lobby's interface as the Facelift map panel starts it (its layout on the lobby's view context), which
                // starts FeaturedController.
                var layout = auth.Resolve<IUserInterfaceLayoutManager>();
                layout.ViewContext = layout.PopupViewContext = viewContext;
                commands.CreateAndAddController<UserInterfaceController, UserInterfaceConfiguration>(lobby,
                    new UserInterfaceConfiguration(new UserInterfaceWidgetsConfiguration(true)), null, viewContext);

                IEnumerable<AbstractNode> Tree(AbstractNode node) => new[] { node }.Concat(node.Children.SelectMany(Tree));
                IEnumerable<AbstractNode> Nodes() => game.Children.OfType<AbstractNode>().SelectMany(Tree);
                AbstractButtonNode Play() => Nodes().OfType<AbstractButtonNode>().FirstOrDefault(n => n.Id == "play_button_11");
                AbstractButtonNode MainBoat() => Nodes().Where(n => n.Id == "boat_0").SelectMany(Tree).OfType<AbstractButtonNode>().FirstOrDefault(n => n.Id == "boat_btn");
                await AgeGateTests.TickUntil(game, () => MainBoat() != null);
                MainBoat().DoClick();
                await AgeGateTests.TickUntil(game, () => Play() != null);
                var players = Nodes().OfType<AbstractTextRendererNode>().Single(n => n.Id == "players_count_text");
                Play().DoClick();
                await AgeGateTests.TickUntil(game, () => lobby.Events.OfType<ShowCityPostcardEvent>().Any());

                Assert.Equal(new[] { 11 }, Assert.Single(asked));
                Assert.Equal("250", players.TextRenderer.Text);
                Assert.Equal(11, Assert.Single(lobby.Events.OfType<ShowCityPostcardEvent>()).CityId);
            });
        }

        /// <summary>
        /// The lobby's meta feature widget (MetaFeatureLobbyWidgetController, started on its slot as the lobby's widgets bar
        /// starts it) follows the server's bingo dock: the chef in the dock's top items shows the chef's widget, a dock without
        /// it hides the widget, and the chef back in the dock shows its widget again.
        /// </summary>
        [Fact]
        public Task The_lobbys_chef_widget_comes_back_when_the_chef_returns_to_the_dock_after_a_dock_without_it() =>
            MapAndGamesTests.InPlayerScope(b => b.RegisterController<Lobby>(), async (game, auth, hud, viewContext, canvas, selected) =>
            {
                // The server's featured docks: the bingo deck's one tab holds Paris, and the chef (id 7) is in the top items or not.
                ItemDto Paris() => new ItemDto { id = 11, type = "city", data = new DataDto() };
                void Docks(params ItemDto[] top) => auth.Resolve<IFeaturedDocksCollector>().Collect(new FeaturedDocksDto
                {
                    bingo = new FeaturedDockDto { tabs = new[] { new TabDto { id = 1, label = "Cities", pages = new[] { new PageDto { items = new[] { Paris() } } } } },
                        collapsed_dock = new CollapsedDockDto { items = new ItemDto[0], top_items = top } },
                    slots = new FeaturedDockDto { tabs = new TabDto[0], collapsed_dock = new CollapsedDockDto { items = new ItemDto[0], top_items = new ItemDto[0] } }
                }, 0);
                ItemDto Chef() => new ItemDto { id = 7, type = "chef", data = new DataDto() };
                // The chef's widget scene (blank: the art is not part of the game's code).
                auth.Resolve<ContentSystem.IDymanicContentRegistrar>().RegisterContent("dynamic/features/chef/restaurants/7/facelift_fd_icon/chef_widget",
                    new BB.Assets.ContentBuilder(game).Build(new Monosyne.Storage.FileStorage(System.IO.Path.GetTempPath()), ""));
                // The static data's power-ups whose icons the chef's click handlers' rewards show (Pirate 15, Lightning 16).
                auth.Resolve<BB.Features.Communication.StaticData.IStaticDataCollector>().Collect(new[] { "15", "16" }
                    .Select(id => new BB.Features.Communication.StaticData.Dto.PowerupDto { id = id, icon = "placeholder" }).ToArray());
                Docks(Chef());
                var commands = auth.Resolve<ICreateControllerCommand>();
                var lobby = commands.CreateAndAddController<Lobby>(hud, viewContext: viewContext, canvas: canvas);
                var slot = new Monosyne.Scene.V3.Layout.BoundsLayoutElementNode(game);
                var placeholder = new ContainerNode(game) { Id = "widget_ph" };
                slot.AddChild(placeholder);
                canvas.AddChild(slot);
                commands.CreateAndAddController<BB.App.Facelift.UserInterface.Widgets.MetaFeatures.MetaFeatureLobbyWidgetController, BB.App.Facelift.UserInterface.Widgets.Views.ILobbyWidgetLayoutComponent>(
                    lobby, new BB.App.Facelift.UserInterface.Widgets.Views.LobbyWidgetLayoutComponent(slot), viewContext: viewContext);

                await AgeGateTests.TickUntil(game, () => placeholder.Children.Count > 0);
                Assert.Single(placeholder.Children);
                Docks();
                await AgeGateTests.TickUntil(game, () => slot.Hidden && placeholder.Children.Count == 0);
                Assert.True(slot.Hidden);
                Assert.Empty(placeholder.Children);
                Docks(Chef());
                await AgeGateTests.TickUntil(game, () => !slot.Hidden && placeholder.Children.Count > 0);

                Assert.False(slot.Hidden);
                Assert.Single(placeholder.Children);
            });

        /// <summary>
        /// A meta event's lobby icon, as the lobby's meta events widget (MetaEventsLobbyWidgetController) creates it through
        /// the icon factory for the dock's first event and adds it: the pick-a-pack event's icon, with no new items counted
        /// for the event, keeps its red dot hidden.
        /// </summary>
        [Fact]
        public Task A_meta_event_icon_keeps_its_red_dot_hidden_while_the_event_counts_no_new_items() =>
            MapAndGamesTests.InPlayerScope(b => b.RegisterController<Lobby>(), async (game, auth, hud, viewContext, canvas, selected) =>
            {
                // The pick-a-pack event's icon scene (blank: the art is not part of the game's code).
                const string folder = "dynamic/features/pick_a_pack/main/themes/spring/fd_icon_facelift", path = folder + "/scene.object";
                auth.Resolve<ContentSystem.IDymanicContentRegistrar>().RegisterContent(folder,
                    new BB.Assets.ContentBuilder(game).Build(new Monosyne.Storage.FileStorage(System.IO.Path.GetTempPath()), ""));
                var lobby = auth.Resolve<ICreateControllerCommand>().CreateAndAddController<Lobby>(hud, viewContext: viewContext, canvas: canvas);
                var placeholder = new ContainerNode(game) { Id = "widget_ph" };
                canvas.AddChild(placeholder);
                // The dock's pick-a-pack event (id 5) with no badges: no timer and no new items.
                var item = new BB.Features.FeaturedDocks.Models.Item(new BB.Features.FeaturedDocks.Models.Badge[0])
                    { Id = 5, Type = BB.Features.FeaturedDocks.Models.ItemType.PickPack, ResourcePath = path };
                var icon = await auth.Resolve<BB.App.Facelift.UserInterface.Widgets.MetaEvents.IMetaEventsLobbyWidgetControllerFactory>().CreateControllerAsync(
                    new BB.Features.Facelift.UserInterface.Featured.Models.FeaturedMetaEventModel(item, BB.Features.Facelift.UserInterface.Featured.Models.MetaEventTypes.PickPack),
                    placeholder, lobby.StopToken);
                lobby.AddController(icon.Result);

                IEnumerable<AbstractNode> Tree(AbstractNode node) => new[] { node }.Concat(node.Children.SelectMany(Tree));
                Monosyne.Scene.Components.IControlComponentHolder RedDot() =>
                    Tree(placeholder).OfType<Monosyne.Scene.Components.IControlComponentHolder>().FirstOrDefault(n => ((AbstractNode) n).Id == "rdn_stm");
                bool In(string state) => RedDot() != null && BB.MonosyneExt.Utils.StateUtils.InState(RedDot(), state);
                // The icon's first badge update runs once its view is on the canvas.
                await AgeGateTests.TickUntil(game, () => In("empty") || In("shown"));

                Assert.True(In("empty"));
            });
    }
}
