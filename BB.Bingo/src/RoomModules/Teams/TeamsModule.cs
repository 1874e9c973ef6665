/*
 * Sets up the teams room module in two stages. Load registers a module bootstrapper and the teams
 * info provider when the container is built. It also passes LoadAtBootstrap to that bootstrapper
 * as a ModuleSource instead of running it. The remaining registrations (controllers, factories,
 * state, views, communication and data conversion) therefore run only when the bootstrapper
 * applies that source.
 */
using Ioc;
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.Teams.Common;
using BB.Bingo.RoomModules.Teams.Common.Communication.Services;
using BB.Bingo.RoomModules.Teams.Notifications;
using BB.Bingo.RoomModules.Teams.RoundSummary;
using BB.Bingo.RoomModules.Teams.RoundSummary.Views;
using BB.Features.Composition.Infra;

namespace BB.Bingo.RoomModules.Teams
{
    public class TeamsModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The typed parameter supplies the ICompositionModule that ModuleBootstrapper
            // receives, and it wraps LoadAtBootstrap, so that method's registrations run through
            // the bootstrapper.
            builder
                .Register<IModuleBootstrapper, ModuleBootstrapper<ITeamsInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            // There is one provider per lifetime scope tagged "Bingo", and it is also exposed as
            // IModuleCollector, so both services resolve to the same instance within that scope.
            builder.Register<ITeamsInfoProvider, TeamsInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.RegisterController<TeamsModuleController>();

            builder
                .Register<IModuleControllerFactory, ModuleControllerFactory<TeamsModuleController, ITeamsInfoProvider>>();

            builder
                .Register<ITeamsPathResolver, TeamsPathResolver>();

            builder
                .Register<ITeamsViewsFactory, TeamsViewsFactory>();
            
            builder
                .Register<IRoundSummaryStatesSetFactory, TeamsStatesFactory>();    
            
            builder.Register<TeamsState>();

            // ExternallyOwned keeps the container from disposing the view, so whoever resolves it
            // owns its lifetime.
            builder
                .Register<ITeamsStateView, TeamStateView>()
                .ExternallyOwned();
            
            // Scoped like the info provider, so every resolver in one "Bingo" scope shares the
            // same service and its events.
            builder
                .Register<ITeamsCommunicationService, TeamsCommunicationService>()
                .InstancePerMatchingLifetimeScope("Bingo");
            
            builder
                .Register<ITeamsDataConverter, TeamsDataConverter>();
            
            builder.RegisterController<TeamsRoomNotificationController>();
        }
    }
}
