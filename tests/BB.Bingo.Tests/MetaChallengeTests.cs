/*
 * Loads the meta challenge module and collects a challenge with expiration_timestamp 0 and a
 * TopStrip widget type. The room is bootstrapped with a views factory that returns a widget built
 * on a blank scene. The module controller is then created directly under a started Root. After the
 * round summary starts, the test waits for the widget's content to appear in the layout's
 * OverRoomMidPlaceholder and removes the controller.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.MetaChallenge;
using BB.Bingo.RoomModules.MetaChallenge.Common;
using BB.Bingo.RoomModules.MetaChallenge.PreRoundTopWidget.Views;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Rewards.Dto;
using Core;
using Ioc;
using Xunit;

namespace BB.Bingo.Tests
{
    public class MetaChallengeTests
    {
        /// <summary>
        /// A meta challenge the server sends without an expiration (timestamp 0) with the room's top strip widget: the
        /// widget comes back over the room at the round's summary.
        /// </summary>
        [Fact]
        public async Task A_challenge_without_an_expiration_shows_its_top_widget_at_the_round_summary()
        {
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                // The module registers its own services; the Defaults instances that follow fill
                // in the outside services it resolves.
                new MetaChallengeModule().Load(b);
                // The game's services kept outside the challenge: the asset downloads, its dice twin, the rewards'
                // views, the challenge's popup, events and resource paths, and the room's sounds.
                b.RegisterInstance(Defaults<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.RoomModules.DiceMeta.Common.IDiceMetaModuleInfoProvider>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.RoomBasis.PreGameRack.SpecialEventsWidgetWrapper.IPreGameRackEventWidgetWrapPresenter>.Create());
                b.RegisterInstance(Defaults<BB.Features.Rewards.Command.ISetupRewardsComponentCommand>.Create());
                b.RegisterInstance(Defaults<BB.Features.MetaChallenge.Common.IOpenMetaChallengeCommand>.Create());
                b.RegisterInstance(Defaults<BB.Features.MetaChallenge.Common.IMetaChallengeEventProducer>.Create());
                b.RegisterInstance(Defaults<BB.Bingo.Room.Common.Sounds.IBingoRoomSoundsPlayer>.Create());
                // GetFeaturesModsPath returns a fixed path ending in the same 4 as
                // meta_challenge_id below.
                b.RegisterInstance(Defaults<BB.Features.MetaChallenge.Common.IMetaChallengeResourcesPathResolver>.With(("GetFeaturesModsPath", "meta_challenge/4/")));
            }))
            {
                // One empty reward array serves for both the current and the final rewards, so the
                // progress carries no rewards.
                var none = new RewardDto[0];
                var info = room.Scope.Resolve<IMetaChallengeModuleInfoProvider>();
                // Asserting Collected makes the test fail here if the payload is refused. The
                // payload is for round 1 of 3, with a bff badge.
                Assert.True(((IModuleCollector)info).Collect(new CityModuleDto { meta_challenge = new MetaChallengeDto
                {
                    meta_challenge_id = 4, add_bff_badge = true, expiration_timestamp = 0, widget_type = PreRoundWidgetType.TopStrip,
                    rounds_info = new MetaChallengeRoundInfoDto { current_round_number = 1, max_round_number = 3 },
                    progress = new MetaChallengeProgressDto { current_rewards = none, final_rewards = none }
                } }).Collected);
                // The widget's view over a blank scene.
                var widget = new MetaChallengePreRoundTopWidgetView(room.BlankScene("top_widget"), null);
                // Bootstrap registers a views factory whose CreatePreRoundTopWidgetViewAsync hands
                // back the widget made above, so its Content can be searched for in the layout.
                room.Bootstrap(info.Id, b => b.RegisterInstance(Defaults<IMetaChallengeViewsFactory>.With(
                    ("CreatePreRoundTopWidgetViewAsync", Task.FromResult<IOperationResult<IMetaChallengePreRoundTopWidgetView>>(new OperationResult<IMetaChallengePreRoundTopWidgetView>(widget))))));
                // The layout view is resolved by its BingoRoomLayout key, the one whose
                // placeholder the widget is expected in.
                var layout = room.Scope.ResolveKeyed<IBingoRoomLayoutView>("BingoRoomLayout");

                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                // Unlike the other module tests, the controller is created directly rather than
                // through ModuleLifecycleController and LoadAsync.
                var module = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<MetaChallengeModuleController>(root);
                // The event is raised synchronously right after the controller is added; the
                // widget may be placed later, hence the wait below.
                room.Scope.Resolve<BingoEventAggregator>().Room.RoundSummary.Started.Raise();

                // Until polls the condition, and the empty action pumps nothing between polls, so
                // the widget must be placed by the module's own awaited work.
                await BingoScope.Until(() => layout.OverRoomMidPlaceholder.Children.Contains(widget.Content), () => { });
                // The controller is removed before the scope is disposed.
                root.RemoveController(module);
            }
        }
    }
}
