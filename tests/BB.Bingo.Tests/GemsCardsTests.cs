/*
 * Plays the gems cards mini game through its real views, over node trees built in code. The info
 * provider is fed a city module with a 150 gem balance. The module's bootstrap registrations bring
 * in the Api and the Scenes below, and the factory then creates the game. PlayGameAsync runs while
 * the test clicks nodes and pulses frames in Run, which polls each condition until it holds or ten
 * seconds pass. The checks cover a card refused for its price, a card bought with the server's
 * balance, a scratched gem tile's win reaching the summary, and the summary's close ending the
 * game.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.GemsCards;
using BB.Bingo.RoomModules.GemsCards.Common;
using BB.Bingo.RoomModules.GemsCards.Common.Communication.Api;
using BB.Bingo.RoomModules.GemsCards.Common.Communication.Dtos;
using BB.Bingo.RoomModules.GemsCards.Common.Models;
using BB.Bingo.RoomModules.GemsCards.MiniGame;
using BB.Bingo.RoomModules.GemsCards.MiniGame.Views;
using BB.Bingo.RoomModules.GemsCards.MiniGame.Views.InternalSummary;
using BB.Controllers;
using BB.Device;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Composition.Infra;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;
using Ioc;
using Monosyne;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using Xunit;

namespace BB.Bingo.Tests
{
    public class GemsCardsTests
    {
        [Fact]
        public async Task A_card_the_gems_cannot_pay_stays_unbought_and_the_bought_cards_scratched_gem_win_reaches_the_summary()
        {
            var api = new Api();
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                // The module's own registrations go into the room's builder, and the test's
                // registrations follow them.
                new GemsCardsModule(Defaults<IDeviceInfo>.Create()).Load(b);
                b.RegisterInstance(Defaults<BB.Features.GemsCards.IGemsCardsItemsRewardsEventProducer>.Create());
                b.RegisterInstance(Defaults<BB.Features.CityEvents.ICityEventsEventsProducer>.Create());
                // Every resolve of the factory builds a new NetworkExecutionStrategyBuilder over
                // the container's IErrorHandler, with no error code converters.
                b.RegisterDelegate<Func<BB.Features.ErrorHandling.INetworkExecutionStrategyBuilder>>(c => () => new BB.Features.ErrorHandling.NetworkExecutionStrategyBuilder(c.Resolve<BB.Features.ErrorHandling.IErrorHandler>(), null, null, null, null, null, new BB.Features.ErrorHandling.IErrorDescriptionToErrorCodeConverter[0]));
            }))
            {
                // The room's city modules turn the feature on with 150 gems.
                var info = room.Scope.Resolve<IGemsCardsInfoProvider>();
                ((IModuleCollector)info).Collect(new CityModuleDto { reveal = new GemsCardsDto { skinName = "gems", balance = 150, itemsOnCards = new Dictionary<int, Dictionary<int, ItemsOnCardsDto>>() } });

                // The module's bootstrap registrations join the room's scope as the module's lifecycle
                // controller adds them, with the feature's API, the scenes and the room's session.
                var scenes = new Scenes(room.Game);
                // The registrations are keyed by the info provider's Id, the same id the module's
                // lifecycle uses to add them.
                room.Bootstrap(info.Id, b =>
                {
                    b.RegisterInstance<IGemsCardsApi>(api);
                    b.RegisterInstance<ICreateResourceCommand>(scenes);
                    b.RegisterInstance<ICreateOptionalResourceCommand>(scenes);
                    b.RegisterInstance(Defaults<BB.Features.Rewards.IRewardViewFactory>.Create());
                    b.RegisterInstance(Defaults<BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame.IMiniGamePromoViewFactory>.Create());
                    b.RegisterInstance(Defaults<BB.Features.Analytics.GameInstrumentation.IGameInstrumentationFacade>.Create());
                    // The session is for city 7, which the assert after CreateAsync finds passed
                    // to SelectMinigameAsync.
                    b.RegisterInstance<BB.Bingo.Common.Session.IBingoSession>(new BB.Bingo.Common.Session.BingoSession(new BB.Bingo.Room.Common.Communication.Models.RoomModel { CityId = 7 }, id => Defaults<BB.Features.City.ICityFacade>.With(("City", new BB.Features.City.Models.CityModel { Id = id })), room.Scope.Resolve<BB.Features.Communication.GameSession>()));
                });

                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                // The game is created under the started root with a null second argument.
                var created = await room.Scope.Resolve<IGemsCardsMiniGameFactory>().CreateAsync(root, null, CancellationToken.None);
                Assert.Equal(7, api.SelectedCity);
                var game = created.Result;
                await game.OnShowingAsync(CancellationToken.None);
                // The running game is also kept in scenes.Play, so a failed Run can report the
                // game's exception.
                var play = scenes.Play = game.PlayGameAsync(CancellationToken.None);

                // Card 2 costs 200 of the 150 gems: the tooltip tells the 50 missing and nothing is bought.
                scenes.Card(2).DoClick();
                // The shortfall is 200 minus the 150 balance, which is 50. TextOf returns null
                // until the tooltip's text is set, so the condition stays false until then.
                await Run(scenes, () => scenes.TextOf("tf_missing_diamonds") == "50");
                Assert.Empty(api.Purchased);

                // Card 1 costs 100: it is bought, the server's balance is kept and its gem tile wins.
                await Run(scenes, () => Press(scenes.Card(1)) && scenes.Tiles != null);
                // Only card id 11 was bought: it is the first card SelectMinigameAsync returns,
                // priced 100. The Run condition also waits for Tiles, which is set only when the
                // game requests its tiles view.
                Assert.Equal(new[] { 11 }, api.Purchased);
                // The purchase response's balance is 50, and 150 minus the price of 100 gives the
                // same value.
                Assert.Equal(50, info.Balance);
                // The card turns to its play state before its tiles take scratches; a pick taken is disabled.
                await Run(scenes, () => Press(scenes.Tiles.TilesButtons[1]));
                await Run(scenes, () => Press(scenes.Tiles.TilesButtons[0]));
                // The 10 is the Gems reward amount in the purchase outcome whose entity is the gem
                // tile.
                await Run(scenes, () => scenes.TextOf("tf_gems") == "10");

                // The summary's close ends the game (pressed until the game, on another thread, listens).
                await Run(scenes, () =>
                {
                    // The search is limited to the summary's own tree, because _root also holds a
                    // node with the id "btn_close".
                    scenes.Summary.FindById<ButtonNode>("btn_close").DoClick();
                    return play.IsCompleted;
                });
                // Awaiting the finished game rethrows any exception it ended with.
                await play;
            }
        }

        /// <summary>
        /// Run polls about every 5 ms and pulses every node's frame by 50 each round, so timed
        /// state actions advance. After 10 seconds it stops, and the final Assert calls done once
        /// more, which for Press means one more click. On failure it shows the game's exception.
        /// </summary>
        private static async Task Run(Scenes scenes, Func<bool> done)
        {
            var started = DateTime.UtcNow;
            while (!done() && DateTime.UtcNow - started < TimeSpan.FromSeconds(10))
            {
                await Task.Delay(5);
                scenes.Pulse();
            }
            Assert.True(done(), scenes.Play?.Exception?.ToString());
        }

        /// <summary>Presses until the game, on another thread, takes the pick (and disables the button).</summary>
        private static bool Press(AbstractButtonNode button)
        {
            button.DoClick();
            // Disabled turns true once the game takes the pick, so repeating this call in Run ends
            // on the first accepted click.
            return button.Disabled;
        }

        /// <summary>
        /// This builds a regular card with only its current price set; its paytable and max win
        /// arrays are empty.
        /// </summary>
        private static GemsCardsMinigameCardDto Card(int id, int price) => new GemsCardsMinigameCardDto
        {
            cardId = id, type = GemsMinigameCardType.Regular, price = new GemsCardsMinigameCardPriceDto { current = price },
            paytable = new GemsCardsMinigameCardPaytableItemDto[0], maxWin = new GemsCardsMaxWinDto[0]
        };

        /// <summary>The feature's server: two cards to pick from, and card 11 bought with a gem and a cherry tile, the gem an outcome of 10.</summary>
        private sealed class Api : IGemsCardsApi
        {
            /// <summary>
            /// SelectedCity is the city id the game passed when selecting the mini game.
            /// </summary>
            public int SelectedCity;
            /// <summary>
            /// Purchased holds the card ids in the order the game bought them, and stays empty
            /// while no purchase is sent.
            /// </summary>
            public readonly List<int> Purchased = new List<int>();

            public Task<SelectGemsCardsMinigameResponse> SelectMinigameAsync(int cityId)
            {
                SelectedCity = cityId;
                // The two cards map in order onto the scene's card_1 (id 11, price 100) and card_2
                // (id 12, price 200).
                return Task.FromResult(new SelectGemsCardsMinigameResponse { balance = 150, revealCards = new[] { Card(11, 100), Card(12, 200) } });
            }

            public Task<PurchaseMinigameCardResponse> PurchaseMinigameCardAsync(int cardId)
            {
                Purchased.Add(cardId);
                // The same gem instance is used both as a tile and as the outcome's entity, so
                // both refer to one object.
                var gem = new GemsCardsMinigameCardEntityDto { type = "gem" };
                var rewards = new PromoRewardsDto { current = new[] { new RewardDto { type_id = RewardType.Gems, amount = 10 } } };
                return Task.FromResult(new PurchaseMinigameCardResponse
                {
                    balance = 50, tiles = new[] { gem, new GemsCardsMinigameCardEntityDto { type = "cherry" } },
                    outcome = new[] { new GemsCardsMinigameSummaryItemDto { entities = new[] { gem }, rewards = rewards } }
                });
            }
        }

        /// <summary>
        /// The mini game's scenes, built as the feature's views read them (the scenes are not part
        /// of the game's code): two cards, two tiles, and the win and summary popups.
        /// </summary>
        private sealed class Scenes : ICreateOptionalResourceCommand
        {
            private readonly Game _game;
            private readonly List<ControlNode> _nodes = new List<ControlNode>();
            private readonly ControlNode _root;
            /// <summary>
            /// Tiles stays null until the game asks for IGemsCardsTilesView, which is how Run tells
            /// that card 1 was bought and shown.
            /// </summary>
            public IGemsCardsTilesView Tiles;
            /// <summary>
            /// Summary is set when the summary view is requested, and it is then searched for its
            /// close button.
            /// </summary>
            public ContainerNode Summary;
            public Task Play;

            public Scenes(Game game)
            {
                _game = game;
                // The root tree holds both cards. minigame_cont holds the card_1_play and
                // card_2_play states, and tooltip_card_2 holds the tf_missing_diamonds text.
                _root = Node("root", new string[0], Button("btn_close"), Node("fade", new[] { "show", "hide" }), Button("btn_fade"),
                    Node("minigame_cont", new[] { "card_1_play", "card_2_play" }), CardNode(1), CardNode(2),
                    Node("gem_amount_cont", new string[0], Text("tf_gems_amount")),
                    Node("tooltip_card_2", new[] { "show", "hide" }, Text("tf_missing_diamonds")));
            }

            public AbstractButtonNode Card(int number) => _root.FindById<AbstractButtonNode>("card_" + number);
            // The game adds scenes on another thread while the test reads them: both sides hold the list's lock.
            public string TextOf(string id) => Nodes().Select(n => n.FindById<AbstractTextRendererNode>(id)).FirstOrDefault(t => t != null)?.TextRenderer.Text;
            /// <summary>
            /// Every registered node's frame pulse is cast to FramePulse and advanced by 50.
            /// </summary>
            public void Pulse() => Nodes().ForEach(n => ((FramePulse)n.FramePulse).Pulsate(50f));
            /// <summary>
            /// The list is copied under its lock, so callers iterate a snapshot while the game may
            /// still be adding nodes.
            /// </summary>
            private List<ControlNode> Nodes() { lock (_nodes) return _nodes.ToList(); }

            /// <summary>
            /// The view built depends on the requested view type. The main view reuses _root, while
            /// the other views get freshly built trees. Any other type yields an empty
            /// OperationResult.
            /// </summary>
            public Task<OperationResult<T>> ExecuteAsync<T>(string path, DownloadSettings settings, CancellationToken token) where T : IContentView
            {
                object view =
                    typeof(T) == typeof(IGemsCardsMiniGameView) ? new GemsCardsMiniGameView(_root, null)
                    : typeof(T) == typeof(IGemsCardsTilesView) ? Tiles = new GemsCardsTilesView(Node("tiles", new string[0], Tile(0), Tile(1), Node("push_arrow", new[] { "show", "hide" })), null, Defaults<BB.Bingo.Room.Common.Mods.IFeatureModsSoundPlayerProvider>.Create())
                    : typeof(T) == typeof(IGemsCardsMinigameRewardView) ? new GemsCardsMinigameRewardView(Node("reward", new string[0], Node("rewards", new[] { "gem", "gem_match", "cherry" })), null)
                    : typeof(T) == typeof(IGemsWinView) ? new GemsWinView(Node("win", new[] { "small_win_2" }, Node("ph_0", new string[0])), null)
                    : typeof(T) == typeof(IGemsCardsMinigameSummaryView) ? new GemsCardsMinigameSummaryView(Summary = Node("summary_root", new string[0], Button("btn_close"), Node("summary", new[] { "only_gem" }),
                        Node("show_states", new[] { "show" }), new LinearLayoutGroupNode(_game) { Id = "layout_content" }, Text("tf_total_reward"), Text("tf_gems")), null)
                    : (object)null;
                return Task.FromResult(view == null ? new OperationResult<T>() : new OperationResult<T>((T)view));
            }

            /// <summary>
            /// The remaining overloads all forward to the main ExecuteAsync and drop initialize and
            /// viewContext. Those without a path pass null, which the main overload never reads.
            /// </summary>
            public Task<OperationResult<T>> ExecuteAsync<T>(DownloadSettings settings, CancellationToken token) where T : IContentView => ExecuteAsync<T>(null, settings, token);
            public Task<OperationResult<T>> ExecuteAsync<T>(DownloadSettings settings, IViewContext viewContext, CancellationToken token) where T : IContentView => ExecuteAsync<T>(null, settings, token);
            public Task<OperationResult<T>> ExecuteAsync<T>(string path, DownloadSettings settings, IViewContext viewContext, CancellationToken token) where T : IContentView => ExecuteAsync<T>(path, settings, token);
            public Task<OperationResult<T>> ExecuteAsync<T>(string path, bool initialize, DownloadSettings settings, CancellationToken token) where T : IContentView => ExecuteAsync<T>(path, settings, token);
            public Task<OperationResult<T>> ExecuteAsync<T>(string path, bool initialize, DownloadSettings settings, IViewContext viewContext, CancellationToken token) where T : IContentView => ExecuteAsync<T>(path, settings, token);

            /// <summary>
            /// Each card button holds its price values (normal and cross states), a reveal-all
            /// button with its container, and a placeholder for tiles.
            /// </summary>
            private ButtonNode CardNode(int number) => Add(new ButtonNode(_game) { Id = "card_" + number },
                Node("values", new[] { "normal", "cross" }, Holder("amount_text_holder"), Holder("amount_old_text_holder")),
                Button("reveal_all_btn"), Node("reveal_all_btn_cont", new[] { "visible" }), Node("tiles_ph", new string[0]));

            /// <summary>
            /// Each tile button has scratch and match states and a placeholder for its reward.
            /// </summary>
            private ButtonNode Tile(int index) => Add(new ButtonNode(_game) { Id = "tile_" + index }, new[] { "scratch", "match" }, Node("reward_ph", new string[0]));
            private ButtonNode Button(string id) => Add(new ButtonNode(_game) { Id = id });
            private ContainerNode Holder(string id) => Node(id, new string[0], Text("reward_txt"));
            private TextRendererNode Text(string id) => new TextRendererNode(_game) { Id = id };
            private ControlNode Node(string id, string[] states, params AbstractNode[] children) => Add(new ControlNode(_game) { Id = id }, states, children);
            private T Add<T>(T node, params AbstractNode[] children) where T : ControlNode => Add(node, new string[0], children);

            // The views await these nodes' states (ToStateAsync), which the engine stand-in ends at
            // once only without an enter action; the others are timed (ChangeStateAndWait).
            private static readonly string[] Awaited = { "minigame_cont", "show_states", "rewards" };

            /// <summary>
            /// States get no enter action on Awaited nodes and a 10-length EmptyIntervalAction
            /// elsewhere. Every control node built here is registered in _nodes. TextRendererNodes
            /// and the layout group are never registered, so TextOf reaches texts only through
            /// their registered parents.
            /// </summary>
            private T Add<T>(T node, string[] states, params AbstractNode[] children) where T : ControlNode
            {
                states.ToList().ForEach(s => node.StateMachine.AddState(new ExclusiveState(s) { EnterAction = Awaited.Contains(node.Id) ? null : new Monosyne.Actions.Interval.EmptyIntervalAction(10) }));
                // Children are attached after the states are added, in argument order.
                children.ToList().ForEach(node.AddChild);
                lock (_nodes) _nodes.Add(node);
                return node;
            }
        }
    }
}
