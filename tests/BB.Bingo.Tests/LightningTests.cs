using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Services;
using BB.Bingo.Room.Common.Communication;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.PowerUps.Common;
using BB.Bingo.RoomBasis.PowerUps.Common.Factories;
using BB.Bingo.RoomBasis.PowerUps.RoundBadge;
using BB.Bingo.RoomBasis.Ranks;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem;
using BB.Bingo.RoomModules.Lightning;
using BB.Bingo.RoomModules.Lightning.Common;
using BB.Bingo.RoomModules.Lightning.Rank;
using BB.Commands;
using BB.Controllers;
using BB.Device;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Composition.Infra;
using BB.Features.PowerUps.Models;
using Ioc;
using Xunit;

namespace BB.Bingo.Tests
{
    public class LightningTests
    {
        [Fact]
        public async Task The_lightning_module_bootstrapped_by_its_id_runs_the_lightning_power_up_the_player_fires_and_sends_it_with_the_cards()
        {
            var server = new RoomServer();
            using (var room = new BingoScope(server, b =>
            {
                new LightningModule(Defaults<IDeviceInfo>.Create()).Load(b);
                // The game's services kept outside the lightning: the config files (none loads here),
                // the asset downloads and the room's session.
                b.RegisterInstance(Defaults<BB.Features.ResourceConfig.IResourceConfigLoader>.Create());
                b.RegisterInstance(Defaults<BB.Features.Resources.Remote.Commands.IDownloadRemoteResourceCommand>.With(("DownloadAsync", Task.FromResult(true))));
                b.RegisterInstance<BB.Bingo.Common.Session.IBingoSession>(new BB.Bingo.Common.Session.BingoSession(new RoomModel { CityId = 1 }, id => Defaults<BB.Features.City.ICityFacade>.Create(), new BB.Features.Communication.GameSession()));
            }))
            {
                await room.Scope.Resolve<IBingoRoomCommunicationService>().ConnectAsync(new RoomConnectionSettings("bingo", "token", false), null, CancellationToken.None);
                var lightning = room.Scope.Resolve<ILightningInfoProvider>();
                Assert.True(((IModuleCollector)lightning).Collect(new CityModuleDto { lightning_bonus = new LightningDto
                {
                    skinName = "storm", modes = new LightningModeDto[0], tooltip = new LightningTooltipDto()
                } }).Collected);

                var root = room.Scope.Resolve<IControllerFactory>().CreateEx<Root>().WithCanvas(room.Canvas).Build();
                root.Start();
                var module = room.Scope.Resolve<ICreateControllerCommand>().CreateAndAddController<ModuleLifecycleController, ModuleLifecycleController.Parameters>(
                    root, new ModuleLifecycleController.Parameters(new ModuleModel(lightning.Id, lightning.Type)), null, null, room.Canvas);
                await module.LoadAsync(CancellationToken.None);

                // The player fires the lightning power-up: of the room's power-up controller factories, as the
                // round's power-up badge takes them in turn, one builds its controller.
                var parameters = new PowerUpControllerParameters(PowerUpType.Lightning, Defaults<IPowerUpCharger>.Create(), new IBingoCard[0], false);
                PowerUpControllerBase powerUp = null;
                foreach (var factory in room.Scope.Resolve<IPowerUpControllerFactory[]>())
                {
                    var created = await factory.CreateAsync(parameters, room.Canvas, null, CancellationToken.None);
                    if (created.IsCompleted)
                    {
                        powerUp = created.Result;
                        break;
                    }
                }
                Assert.NotNull(powerUp);

                // Run, it sends the cards with the power-up to the server and ends (its effect's scene is not loaded).
                root.AddController(powerUp);
                var result = await powerUp.Result;
                Assert.Equal((PowerUpType.Lightning, PowerUpResulType.Success), (result.PowerUpType, result.ResultType));
                Assert.Contains(MessagesConstants.GameUserCardUpdate, server.Sent);
                root.RemoveController(module);
            }
        }

        /// <summary>
        /// On a phone (the layout the ranks module is composed for), a lightning room's rank board is the lightning
        /// module's own: once the module has bootstrapped, the room's rank view factory takes its view.
        /// </summary>
        [Fact]
        public void On_a_phone_the_lightning_rooms_rank_board_is_the_lightning_modules_own()
        {
            using (var room = new BingoScope(new RoomServer(), b =>
            {
                new RanksModule(Defaults<IDeviceInfo>.With(("ScreenLayoutType", ScreenLayoutType.Mobile))).Load(b);
                new LightningModule(Defaults<IDeviceInfo>.Create()).Load(b);
                // The game's player avatars and flags the rank items take, kept outside the room.
                b.RegisterInstance(Defaults<BB.Features.User.Avatar.IUserAvatarViewModelFactory>.Create());
                b.RegisterInstance(Defaults<BB.Features.User.Avatar.Views.IUserAvatarViewFactory>.Create());
                b.RegisterInstance(Defaults<BB.Features.Inventory.UserInfo.Country.IFlagViewFactory>.Create());
            }))
            {
                var lightning = room.Scope.Resolve<ILightningInfoProvider>();
                Assert.True(((IModuleCollector)lightning).Collect(new CityModuleDto { lightning_bonus = new LightningDto
                {
                    skinName = "storm", modes = new LightningModeDto[0], tooltip = new LightningTooltipDto()
                } }).Collected);
                room.Bootstrap(lightning.Id);

                Assert.IsAssignableFrom<ILightningRankView>(room.Scope.Resolve<IRankViewFactory>().Create());
            }
        }
    }
}
