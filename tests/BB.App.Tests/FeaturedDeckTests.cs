using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.App.Facelift.UserInterface.Featured;
using BB.Commands;
using BB.Controllers;
using BB.Features.Composition.Infra;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.Tests;
using Ioc;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Xunit;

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
        /// The lobby's featured deck (FeaturedDeckController in the player's scope of the game's composition): its popup shows
        /// the deck's city as a card, and the card's play button tells the lobby which city the player picked.
        /// </summary>
        [Fact]
        public Task The_featured_deck_shows_its_city_as_a_card_whose_play_button_reports_the_city() =>
            MapAndGamesTests.InPlayerScope(b => b.RegisterController<Lobby>(), async (game, auth, hud, viewContext, canvas, selected) =>
            {
                var paris = new Item(Array.Empty<Badge>()) { Id = 11, Type = ItemType.City, Size = CardInfo.Size.Small };
                var tab = new Tab { Id = 1, Label = "Cities", Pages = new[] { new Page { Id = 1, Items = new[] { paris } } } };
                var deck = new FeaturedConfigurationModel(Array.Empty<FeaturedCityModel>(), new[] { new FeaturedCityModel(paris) { PlayersCount = 250 } },
                    Array.Empty<FeaturedMetaEventModel>(), Array.Empty<FeaturedMetaFeatureModel>())
                {
                    Legacy = new FeaturedDockConfiguration(new Item[0], new Item[0], new[] { tab }, auth.Resolve<IFeaturedDocksSettings>())
                };
                // The deck's scenes and the cards' stars (blank: the art is not part of the game's code).
                foreach (var path in new[] { "dynamic/hud/fd_screen_facelift/featured_menu_facelift", "builtin/features/city_stars_indicator" })
                    auth.Resolve<ContentSystem.IDymanicContentRegistrar>().RegisterContent(path,
                        new BB.Assets.ContentBuilder(game).Build(new Monosyne.Storage.FileStorage(System.IO.Path.GetTempPath()), ""));
                // The static data's power-ups whose icons the featured system's rewards show (Pirate 15, Lightning 16).
                auth.Resolve<BB.Features.Communication.StaticData.IStaticDataCollector>().Collect(new[] { "15", "16" }
                    .Select(id => new BB.Features.Communication.StaticData.Dto.PowerupDto { id = id, icon = "placeholder" }).ToArray());
                var commands = auth.Resolve<ICreateControllerCommand>();
                var lobby = commands.CreateAndAddController<Lobby>(hud, viewContext: viewContext, canvas: canvas);
                commands.CreateAndAddController<FeaturedDeckController, FeaturedConfigurationModel>(lobby, deck, viewContext: viewContext, canvas: canvas);

                IEnumerable<AbstractNode> Tree(AbstractNode node) => new[] { node }.Concat(node.Children.SelectMany(Tree));
                AbstractButtonNode Play() => game.Children.OfType<AbstractNode>().SelectMany(Tree).OfType<AbstractButtonNode>()
                    .FirstOrDefault(n => n.Id == "play_button_11");
                await AgeGateTests.TickUntil(game, () => Play() != null);
                var players = game.Children.OfType<AbstractNode>().SelectMany(Tree).OfType<AbstractTextRendererNode>().Single(n => n.Id == "players_count_text");
                Play().DoClick();
                await AgeGateTests.TickUntil(game, () => lobby.Events.Count > 0);

                Assert.Equal("250", players.TextRenderer.Text);
                Assert.Equal(11, Assert.IsType<FeaturedCityClickedEvent>(Assert.Single(lobby.Events)).City.CityId);
            });
    }
}
