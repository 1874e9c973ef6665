/*
 * Adds the city room's pieces to the shared tutorial round registrations. After the base module
 * loads, it registers the city sound player, the avatar-based user component and the round
 * controller, whose IBingoRoomLayoutView is resolved from the registration named BingoRoomLayout.
 */
using BB.Bingo.RoomModules.FtueTutorial.Round.Infrastructure;
using BB.Bingo.RoomModules.FtueTutorial.Round.View;
using BB.Features.Composition.Infra;
using BB.Features.FtueRound.Composition;
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Views;
using BB.Features.Session;
using DynamicConfig;
using Ioc;

namespace BB.Bingo.RoomModules.FtueTutorial.Round
{
    public class FtueCityRoundModule : FtueRoundModule
    {
        public override void Load(ContainerBuilder builder)
        {
            base.Load(builder);
            builder.Register<IFtueRoundSoundsPlayer, FtueCityRoundSoundsPlayer>();
            builder.Register<IFtueUserComponent, FtueUserComponent>();
            builder.RegisterController<FtueCityRoundController>()
                .WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(Bingo.Room.Common.Layout.IBingoRoomLayoutView), "BingoRoomLayout");
        }
    }
}
