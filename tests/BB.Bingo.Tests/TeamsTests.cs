using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.Teams;
using BB.Bingo.RoomModules.Teams.Common;
using BB.Commands;
using BB.Controllers;
using BB.Features.InGameNotifications;
using BB.Features.Teams.Notifications.Models;
using Core.Events;
using Ioc;
using Xunit;

namespace BB.Bingo.Tests
{
    public class TeamsTests
    {
        /// <summary>
        /// The room holds Teams notifications back from the player's round until its after-round flow ends; a player
        /// who leaves the room once the round summary has started (before that flow's end) gets them back in the game.
        /// </summary>
        [Fact]
        public async Task Leaving_the_room_during_the_round_summary_gives_the_Teams_notifications_back()
        {
            // The game's notification service, kept outside the room.
            var notifications = new NotificationService();
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                new TeamsModule().Load(b);
                // The game's flows' step runner, which the room's flow builders take.
                b.Register<BB.Flows.Units.ILifecycleUnitInvokeCommand, BB.Flows.Units.LifecycleUnitInvokeCommand>();
                // The game's services kept outside the room: the Teams feature (its notifications on), its events,
                // notification settings and analytics, the game's messages, the notification service and the room's session.
                b.RegisterInstance(Defaults<BB.Features.Teams.Common.ITeamsSettings>.With(("IsFeatureActive", true), ("IsNotificationsFeatureActive", true)));
                b.RegisterInstance(Defaults<BB.Features.Teams.Common.Events.ITeamsEventProducer>.With(
                    ("NotificationReceived", new EventSource<TeamsNotificationModelBase>()), ("RewardIsReadyNotificationReceived", new EventSource())));
                b.RegisterInstance(Defaults<BB.Features.Teams.Common.Events.ITeamsEventDispatcher>.Create());
                b.RegisterInstance(Defaults<BB.Features.Teams.Notifications.ITeamsNotificationSettings>.Create());
                b.RegisterInstance(Defaults<BB.Features.Teams.Common.Analytics.ITeamsAnalytics>.Create());
                b.RegisterInstance(Defaults<BB.IxtalorMessaging.IIxtalorMessagingListener>.Create());
                b.RegisterInstance<INotificationService>(notifications);
                b.RegisterInstance(Defaults<BB.Bingo.Common.Session.IBingoSession>.Create());
            }))
            {
                // The room's module lifecycle opens the Teams module by its id.
                var teams = room.Scope.Resolve<ITeamsInfoProvider>();
                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var module = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<ModuleLifecycleController, ModuleLifecycleController.Parameters>(
                    root, new ModuleLifecycleController.Parameters(new ModuleModel(teams.Id, teams.Type)), null, null, room.Canvas);
                await module.LoadAsync(CancellationToken.None);

                // The player's round starts and ends; the round summary starts, and the player leaves the room.
                var events = room.Scope.Resolve<BingoEventAggregator>();
                events.Room.UserRoundStarting.Raise();
                events.Room.RoundSummary.Started.Raise();
                root.RemoveController(module);

                // A Teams notification the game raises next is shown.
                var shown = false;
                notifications.AddNotification(NotificationType.Teams, token => { shown = true; return Task.CompletedTask; });
                await BingoScope.Until(() => shown, () => { });
            }
        }
    }
}
