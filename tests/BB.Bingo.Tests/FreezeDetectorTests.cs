/*
 * Drives the round freeze detection through a real room scope. Connection events come from a
 * Lifecycle that the test fires by hand. The room connects, freeze monitoring is switched on
 * through the indication config, and a round module is loaded and granted a purchase. The test
 * then checks the detector's FreezeOccured count at two moments. A lost heartbeat before the
 * user's round config counts nothing. A connection retry after that config counts exactly one and
 * leaves FreezeDetected set.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Communication;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Features.FreezeDetector;
using BB.Features.BingoGame;
using BB.Features.Communication.Purchase.Model;
using BB.Features.IndicationConfig;
using BB.Messaging;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Controllers;
using BB.Commands;
using BB.Bingo.Common.Services;
using Ioc;
using Ioc.Autofac;
using Xunit;

namespace BB.Bingo.Tests
{
    public class FreezeDetectorTests
    {
        [Fact]
        public async Task A_lost_connection_while_the_user_plays_the_round_is_reported_as_a_freeze()
        {
            var server = new RoomServer();
            // Registered below as the room's IMessageServiceLifecycle, so the detector subscribes
            // through it and each field invoked by the test calls those handlers synchronously.
            var lifecycle = new Lifecycle();
            using (var room = new BingoScope(server, b =>
            {
                b.RegisterInstance<IMessageServiceLifecycle>(lifecycle);
                // The session's room is city 1, and its city lookup answers any id with a
                // CityModel carrying that same id.
                b.RegisterInstance<IBingoSession>(new BingoSession(new RoomModel { CityId = 1 }, id => Defaults<BB.Features.City.ICityFacade>.With(("City", new BB.Features.City.Models.CityModel { Id = id })), new BB.Features.Communication.GameSession()));
            }))
            {
                var events = room.Scope.Resolve<BingoEventAggregator>();
                // The room connects before the config is collected and the detector is resolved.
                await room.Scope.Resolve<IBingoRoomCommunicationService>().ConnectAsync(new RoomConnectionSettings("bingo", "token", false), null, CancellationToken.None);
                // The purchase answer turns the round freeze monitoring on.
                room.Scope.Resolve<IIndicationConfigCollector>().Collect(new IndicationConfigDto { indication_feature_enabled = true });
                var detector = room.Scope.Resolve<IRoundFreezeDetector>();
                var freezes = 0;
                // The count is read right after each lifecycle call, so a freeze must be reported
                // during that call to be seen.
                detector.FreezeOccured += () => freezes++;

                // The root controller is built on the room's canvas and started before the module
                // controller is added beneath it.
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                // A ModuleBehaviorController with the "bingo_round" parameter is created under the
                // started root.
                var module = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<BB.Bingo.Room.Modules.Common.ModuleBehaviorController, BB.Bingo.Room.Modules.Common.ModuleBehaviorController.Parameters>(
                    root, new BB.Bingo.Room.Modules.Common.ModuleBehaviorController.Parameters("bingo_round"), null, null, room.Canvas);
                await module.LoadAsync(CancellationToken.None);
                // The grant's purchase id "p-1" matches the round config raised below, tying that
                // config to this user's purchase.
                server.Deliver(MessagesConstants.GameUserGranted, new BingoUserGrantedDataModel { round_purchase_id = "p-1" });

                // Waiting for the round start, a lost heartbeat is no freeze.
                lifecycle.HeartbeatLost();
                // The freeze counter is still zero after a heartbeat loss at this stage.
                Assert.Equal(0, freezes);
                // Restoring the heartbeat clears the lost state before the next phase, so the
                // later freeze comes from the retry alone.
                lifecycle.HeartbeatRestored();

                // The user's round config arrives: the user plays, and a lost connection shows at once.
                events.Service.UserRoundConfigReceived.Raise(new BingoRoundDataModel { round_id = "r-1", round_purchase_id = "p-1" });
                lifecycle.ConnectionRetry();
                // Exactly one freeze: the retry is reported once, and the earlier heartbeat loss
                // added nothing.
                Assert.Equal(1, freezes);
                Assert.True(detector.FreezeDetected);
            }
        }

        /// <summary>The room connection's lifecycle events, raised by the test.</summary>
        private sealed class Lifecycle : IMessageServiceLifecycle
        {
            /// <summary>
            /// Each delegate starts as a no-op, so the test can invoke it with no subscriber
            /// without a null reference. The explicit interface events below add and remove
            /// handlers on these same fields.
            /// </summary>
            public Action HeartbeatLost = () => { }, HeartbeatRestored = () => { }, ConnectionRetry = () => { }, ConnectionResume = () => { };
            event Action IMessageServiceLifecycle.HeartbeatLost { add => HeartbeatLost += value; remove => HeartbeatLost -= value; }
            event Action IMessageServiceLifecycle.HeartbeatRestored { add => HeartbeatRestored += value; remove => HeartbeatRestored -= value; }
            event Action IMessageServiceLifecycle.ConnectionRetry { add => ConnectionRetry += value; remove => ConnectionRetry -= value; }
            event Action IMessageServiceLifecycle.ConnectionResume { add => ConnectionResume += value; remove => ConnectionResume -= value; }
            /// <summary>
            /// These remaining interface events are declared only to satisfy
            /// IMessageServiceLifecycle and are never raised in this class.
            /// </summary>
            public event Action Connection, ConnectionLost, Login, LoginError, RoomJoin, RoomJoinError, RoomRemove, Logout, Disposing;
            public event Action<string> Message;
            public event Action<long, string> TimestampReceived;
        }
    }
}
