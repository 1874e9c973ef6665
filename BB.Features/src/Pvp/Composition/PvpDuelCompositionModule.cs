/*
 * Registers the services for a single PvP duel. Several of them, namely the flow builder, config
 * processor, state machine, event logger and event bus, are registered per lifetime scope, so
 * parts of one duel's scope share them. The input-blocking manager is tied to the scope tagged
 * "Duel". View and popup types are registered as externally owned. Two historical event subjects
 * are both exposed as IEventSubject and told apart by a key equal to the full name of their DTO
 * type.
 */
using BB.EventBus;
using BB.EventBus.Subjects;
using BB.Features.Composition.Infra;
using BB.Features.Pvp.Commands;
using BB.Features.Pvp.Core.Factories;
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel;
using BB.Features.Pvp.Duel.Communication;
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Factories;
using BB.Features.Pvp.Duel.Flow;
using BB.Features.Pvp.Duel.Modules.Cards.Controllers;
using BB.Features.Pvp.Duel.Views;
using BB.Features.Pvp.Duel.Views.Popups;
using BB.Features.Pvp.Logging;
using BB.Flows.Units;
using Ioc;
using IXTALOR.Matching;

namespace BB.Features.Pvp.Composition
{
    internal class PvpDuelCompositionModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // Like the feature controller, the duel controller uses the dedicated
            // RegisterController path.
            builder.RegisterController<PvpDuelController>();
            // Shared by everything resolved under the "Duel"-tagged scope, so all duel parts
            // consult the same blocking state.
            builder.Register<PvpUserInputBlockingManager>().InstancePerMatchingLifetimeScope("Duel");
            builder.Register<IPvpDuelFlowBuilder, PvpDuelFlowBuilder>().InstancePerLifetimeScope();
            builder.Register<IPvpDuelConfigProcessor, PvpDuelConfigProcessor>().InstancePerLifetimeScope();
            
            builder.Register<IPvpDuelViewsFactory, PvpDuelViewsFactory>();
            builder.Register<ILifecycleUnitInvokeCommand, LifecycleUnitInvokeCommand>();
            builder.Register<IPvpDuelView, PvpDuelView>().ExternallyOwned();
            builder.Register<IPvpWaysToWinPopupView, PvpWaysToWinPopupView>().ExternallyOwned();
            builder.Register<IPvpDuelForfeitPopupView, PvpDuelForfeitPopupView>().ExternallyOwned();
            builder.Register<IPvpDuelForfeitConfirmationPopupView, PvpDuelForfeitConfirmationPopupView>().ExternallyOwned();
            builder.Register<IPvpOpponentDisconnectedPopupView, PvpOpponentDisconnectedPopupView>().ExternallyOwned();
            
            // The duel supplies its own implementation of the matching library's IMatchingApi.
            builder.Register<IMatchingApi, PvpDuelMatchingApi>();
            // Both subjects share the IEventSubject service type, so consumers must resolve by
            // key; the key is typeof(PvpBallsDto).FullName, and a mismatched string finds nothing.
            builder.Register<IEventSubject, HistoricalEventSubject<PvpBallsDto>>()
                .Keyed(typeof(PvpBallsDto).FullName)
                .InstancePerLifetimeScope();

            // Same pattern as above, keyed by the full name of PvpUpdatedCardDto.
            builder.Register<IEventSubject, HistoricalEventSubject<PvpUpdatedCardDto>>()
                .Keyed(typeof(PvpUpdatedCardDto).FullName)
                .InstancePerLifetimeScope();
            
            builder.Register<IPvpDuelStateMachine, PvpDuelStateMachine>().InstancePerLifetimeScope();
            
            builder.Register<IPvpDuelEventLogger, PvpDuelEventLogger>().InstancePerLifetimeScope();
            // Besides being shared per scope, the event bus is bound to the game thread
            // environment through WithCoreThreadEnvironment.
            builder.Register<IPvpDuelEventBus, PvpDuelEventBus>().InstancePerLifetimeScope().WithCoreThreadEnvironment(Environment.Threads.Game);

        }
    }
}
