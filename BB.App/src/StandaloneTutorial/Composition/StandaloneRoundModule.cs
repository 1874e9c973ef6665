/*
 * Extends the base round registrations with the standalone tutorial's pieces: a stub user
 * component, the two phase round controllers, and round sound handling. base.Load runs first, so
 * everything here is registered after the base module's entries.
 */
using BB.Features.Composition.Infra;
using BB.Features.FtueRound.Composition;
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Views;
using BB.App.StandaloneTutorial.Infrastructure;
using BB.App.StandaloneTutorial.View;
using BB.Bingo.Common.Sounds;
using Ioc;

namespace BB.App.StandaloneTutorial.Composition
{
    internal class StandaloneRoundModule : FtueRoundModule
    {
        public override void Load(ContainerBuilder builder)
        {
            base.Load(builder);
            
            builder.Register<IFtueUserComponent, StubFtueUserComponent>();
            
            builder.RegisterController<StandaloneTutorialFirstPhaseRoundController>();
            builder.RegisterController<StandaloneTutorialSecondPhaseRoundController>();
            
            builder.RegisterController<StandaloneRoundSoundsController>();
            // One sounds player per lifetime scope serves both the standalone and the base round
            // sound interfaces. ExternallyOwned leaves its disposal to the code that uses it
            // rather than to the scope.
            builder.Register<StandaloneRoundSoundsPlayer>()
                .As<IStandaloneRoundSoundsPlayer>()
                .As<IFtueRoundSoundsPlayer>()
                .InstancePerLifetimeScope()
                .ExternallyOwned();
            builder.Register<IPrioritySoundsPlayer, PrioritySoundsPlayer>();
        }
    }
}
