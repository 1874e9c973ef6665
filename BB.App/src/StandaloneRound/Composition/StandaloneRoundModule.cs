/*
 * Extends the FTUE round composition for the standalone round. It swaps in a standalone path
 * resolver and a stub user component, and adds the standalone round controllers and sound players.
 */
using BB.App.StandaloneRound.Infrastructure;
using BB.App.StandaloneRound.View;
using BB.Bingo.Common.Sounds;
using BB.Features.Composition;
using BB.Features.Composition.Infra;
using BB.Features.FtueRound.Composition;
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Views;
using Ioc;

namespace BB.App.StandaloneRound.Composition
{
    internal class StandaloneRoundModule : FtueRoundModule
    {
        public override void Load(ContainerBuilder builder)
        {
            // The base registrations run first; the standalone resolver and user component are
            // registered after them.
            base.Load(builder);

            builder.Register<IFtueRoundPathResolver, StandaloneRoundPathResolver>();
            builder.Register<IFtueUserComponent, StubFtueUserComponent>();

            builder.RegisterController<StandaloneTutorialFirstPhaseRoundController>();
            builder.RegisterController<StandaloneTutorialSecondPhaseRoundController>();
            builder.RegisterController<StandaloneRoundSoundsController>();
            // One sounds player instance per lifetime scope serves both sound interfaces, and
            // being externally owned, it is not disposed by the container.
            builder.Register<StandaloneRoundSoundsPlayer>()
                .As<IStandaloneRoundSoundsPlayer>()
                .As<IFtueRoundSoundsPlayer>()
                .InstancePerLifetimeScope()
                .ExternallyOwned();

            builder.Register<IPrioritySoundsPlayer, PrioritySoundsPlayer>();
        }
    }
}
