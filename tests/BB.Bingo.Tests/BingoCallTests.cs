/*
 * Plays one bingo round for a single card. It connects to the RoomServer, starts the ball service,
 * builds a two-cell card with a BingoButton view and runs it under a CardController. It then
 * delivers a room update whose ball rack calls 5 and 17, daubs both cells, presses bingo and
 * delivers the server's win result. The Bingos counter, returned as the user's TotalBingos
 * dispatcher, shows how many wins the game counted.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Services;
using BB.Bingo.Room.Common.Communication;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Round.Balls;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.BingoButton;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Commands;
using BB.Controllers;
using BB.Features.User.Inventory;
using BB.Features.User.Inventory.TotalBingos;
using BB.Features.BingoGame;
using Ioc;
using Ioc.Autofac;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Nodes;
using Xunit;

namespace BB.Bingo.Tests
{
    public class BingoCallTests
    {
        [Fact]
        public async Task A_card_whose_pattern_the_called_balls_complete_calls_bingo_and_the_servers_win_counts_it()
        {
            var server = new RoomServer();
            var bingos = new Bingos();
            using (var room = new BingoScope(server, b =>
                   {
                       // The session is for city 1, with a default city facade for any id.
                       b.RegisterInstance<BB.Bingo.Common.Session.IBingoSession>(new BB.Bingo.Common.Session.BingoSession(new RoomModel { CityId = 1 }, id => Defaults<BB.Features.City.ICityFacade>.Create(), new BB.Features.Communication.GameSession()));
                       // The player's counters and the game's analytics, kept outside the room.
                       b.RegisterInstance(Defaults<IUserInfoEventDispatcher>.With(("TotalBingos", (object)bingos)));
                       b.RegisterInstance(Defaults<EventStream.IEventStream>.Create());
                       b.RegisterInstance(Defaults<BB.Features.Rewards.ICollectionItemViewFactory>.Create());
                   }))
            {
                await room.Scope.Resolve<IBingoRoomCommunicationService>().ConnectAsync(new RoomConnectionSettings("bingo", "token", false), null, CancellationToken.None);
                var balls = room.Scope.Resolve<IBingoBallService>();
                // The ball service is started before the room update that carries the called balls
                // is delivered.
                balls.Start();

                // A card of one row, 5 and 17, run by its card controller as the cards module runs it (with the card
                // services the cards module puts on top when the room starts it).
                room.Scope.Resolve<BB.Bingo.Room.Common.PriorityService.IBingoRoomPriorityService>().RegisterItemFor("ModApplyStrategyFactory", BB.Bingo.Room.Common.PriorityService.PrioritySets.ModApplyStrategyFactoryPriority.Default);
                var button = new BingoButton(room.Game);
                var cells = new[] { new CellView(room.Game), new CellView(room.Game) };
                var view = Defaults<ICardView>.With(("IsBingoButtonSupported", (object)true), ("BingoButtonView", button), ("Visible", true),
                    ("CellsViews", (object)cells.Cast<ICardCellView>().ToArray()), ("BingoPlaceholder", new ContainerNode(room.Game)));
                var card = new BingoCard(view, new BingoCardModel(new CellModModel[0], 7, new[] { new CellModel(0, 5, false), new CellModel(1, 17, false) }, 0, "round-1", 2, 1, new[] { 0 }),
                    room.Scope.Resolve<ICardCellFactory>());
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                // The card controller is added under the started root before the card is
                // activated.
                room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<CardController, IBingoCard>(root, card);
                await card.ActivateAsync(CancellationToken.None);

                // BALL_RACK lists the called balls as "5,17", the numbers on the card's two cells,
                // with the round Running.
                server.Deliver(MessagesConstants.RoomUpdate, new BingoRoomUpdateDataModel
                {
                    BALL_RACK = "5,17", delta_start = 10000, RAMP_TIME = 5, GAME_STATUS = BingoRoundState.Running
                });
                // Five times, this waits 5 ms and pulses the room by 50, giving the delivered
                // update time to be handled before the cells are clicked.
                for (var i = 0; i < 5; i++)
                {
                    await Task.Delay(5);
                    room.Pulse.Pulsate(50f);
                }

                cells[0].Click();
                cells[1].Click();
                // Both called numbers are daubed, reported in click order: 5, then 17.
                Assert.Equal(new[] { 5, 17 }, card.GetOccuredDaubedNumbers());

                // The player presses bingo: the claim goes to the server, then its win comes back.
                button.ForceClick(default);
                Assert.Contains(MessagesConstants.GameBingoCall, server.Sent);
                server.Deliver(MessagesConstants.GameWinResult, new BingoCallResultDataModel { cardId = 7, isCardPlayable = true, ranking = 1 });

                // A single win result gives exactly one Give call.
                Assert.Equal(1, bingos.Count);
            }
        }

        /// <summary>
        /// Counts Give calls; each is one bingo credited to the player.
        /// </summary>
        private sealed class Bingos : ITotalBingosEventDispatcher
        {
            public int Count;
            public void Give() => Count++;
        }

        /// <summary>The card's bingo button as the player presses it (its scene is not part of the game's code).</summary>
        private sealed class BingoButton : ContentView, IBingoButtonView
        {
            /// <summary>
            /// The button's scene is an empty container node.
            /// </summary>
            public BingoButton(Game game) : base(new ContainerNode(game), null) { }
            /// <summary>
            /// Starts with an empty handler, so ForceClick works even if nothing has subscribed.
            /// </summary>
            public event Action<BingoButtonClickInitiator> Clicked = i => { };
            public bool Enabled { get; private set; } = true;
            public void SetButtonHidden(bool hidden) { }
            /// <summary>
            /// Enabled keeps the last value passed to SetButtonEnabled; the other state calls do
            /// nothing.
            /// </summary>
            public void SetButtonEnabled(bool enabled) => Enabled = enabled;
            public void ForceClick(BingoButtonClickInitiator initiator) => Clicked(initiator);
            public void ToBlinkState() { }
            public void ToDisableState() { }
            public void ToEnableState() { }
            public void ToRegularState() { }
        }
    }
}
