/*
 * Registers the powerups feature's services in the container in two steps, keeping the user side
 * and the opponent side apart by string keys. LoadInternal registers the module's controller
 * factory, four duel components and two async event subjects. LoadAtBootstrapInternal registers
 * the controllers, card updaters, fog commands, fly animators and views. The keys "UserPowerups"
 * and "OpponentPowerups" link each side's pieces: the components, fly animators and fog commands
 * carry these keys, and the controllers and updaters ask for them by name. This way each updater
 * gets the component and animator of its own side.
 */
using BB.Features.Composition.Infra;
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Modules.Cards.Factories;
using BB.Features.Pvp.Duel.Modules.Cards.Layout;
using BB.Features.Pvp.Duel.Modules.Cards.Updaters;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.Features.Pvp.Duel.Modules.Powerups.Commands;
using BB.Features.Pvp.Duel.Modules.Powerups.Controllers;
using BB.Features.Pvp.Duel.Modules.Powerups.Layout;
using BB.Features.Pvp.Duel.Modules.Powerups.Updaters;
using Ioc;

namespace BB.Features.Pvp.Duel.Modules.Powerups
{
    internal class PvpPowerupsModule : PvpModuleBase<PvpPowerupsModuleController, PvpPowerupsModuleCollector, IPvpPowerupsInfoProvider>
    {
        /// <summary>
        /// This string must equal the id the collector puts into PvpModuleInfo. It is also the key
        /// of the controller factory below.
        /// </summary>
        public override string ModuleId { get; } = "PvpPowerupsModule";

        protected override void LoadInternal(ContainerBuilder builder)
        {
            // The factory is keyed by ModuleId, so the module's controller is looked up by that
            // id.
            builder.Register<IPvpModuleControllerFactory, PvpModuleControllerFactory<PvpPowerupsModuleController>>()
                   .Keyed(ModuleId);

            // The typed string parameter fills the component's string constructor argument. The
            // powerups component and the powerup bar of one side get the same container name, so
            // both work on the same node.
            RegisterDuelComponent<PvpPowerupsComponent>(builder, "UserPowerups")
                .WithParameter(new TypedParameter(typeof(string), "player_pus_cont"));

            RegisterDuelComponent<PvpPowerupsComponent>(builder, "OpponentPowerups")
                .WithParameter(new TypedParameter(typeof(string), "opponent_pus_cont"));

            RegisterDuelComponent<PvpPowerupBarComponent>(builder, "UserPowerupBar")
                .WithParameter(new TypedParameter(typeof(string), "player_pus_cont"));

            RegisterDuelComponent<PvpPowerupBarComponent>(builder, "OpponentPowerupBar")
                .WithParameter(new TypedParameter(typeof(string), "opponent_pus_cont"));

            // Each event subject is keyed by the full name of its event type. Anything that looks
            // up a subject by that name gets this registration.
            builder.Register<EventBus.Subjects.IAsyncEventSubject, EventBus.Subjects.ParallelAsyncEventSubject<Events.PvpShowPowerupsRequestedEvent>>()
                   .Keyed(typeof(Events.PvpShowPowerupsRequestedEvent).FullName);

            builder.Register<EventBus.Subjects.IAsyncEventSubject, EventBus.Subjects.ParallelAsyncEventSubject<Events.PvpShowPowerupBarRequestedEvent>>()
                   .Keyed(typeof(Events.PvpShowPowerupBarRequestedEvent).FullName);
        }

        protected override void LoadAtBootstrapInternal(ContainerBuilder builder, IPvpModuleInfoProvider infoProvider)
        {
            // Both powerups controllers have the same kind of dependencies. The named parameters
            // decide which side's component and fog command each one receives.
            builder.RegisterController<PvpUserPowerupsController>()
                   .WithResolveNamedParameter(typeof(IPvpPowerupsComponent), "UserPowerups")
                   .WithResolveNamedParameter(typeof(IShowFogPowerupCommand), "UserPowerups");

            builder.RegisterController<PvpOpponentPowerupsController>()
                   .WithResolveNamedParameter(typeof(IPvpPowerupsComponent), "OpponentPowerups")
                   .WithResolveNamedParameter(typeof(IShowFogPowerupCommand), "OpponentPowerups");

            // The same controller type is registered twice, once per side. Only the key and the
            // bar component passed in tell the two registrations apart.
            builder.RegisterController<PvpPowerupBarController>()
                   .WithResolveNamedParameter(typeof(IPvpPowerupBarComponent), "UserPowerupBar")
                   .Keyed("UserPowerupBar");

            builder.RegisterController<PvpPowerupBarController>()
                   .WithResolveNamedParameter(typeof(IPvpPowerupBarComponent), "OpponentPowerupBar")
                   .Keyed("OpponentPowerupBar");

            // The user daub and whack-a-mole updaters share one interface and one component and
            // animator. Only the daub updater also needs the squares animation component, which it
            // uses for the hammer-disappear animation.
            builder.Register<IPvpUserCardUpdater, PvpUserDaubPowerupUpdater>()
                   .WithResolveNamedParameter(typeof(IPvpPowerupsComponent), "UserPowerups")
                   .WithResolveNamedParameter(typeof(IPvpPowerupFlyAnimator), "UserPowerups")
                   .WithResolveNamedParameter(typeof(IPvpSquaresAnimationsComponent), "UserSquaresAnimations");

            builder.Register<IPvpUserCardUpdater, PvpUserWhackAMolePowerupUpdater>()
                   .WithResolveNamedParameter(typeof(IPvpPowerupsComponent), "UserPowerups")
                   .WithResolveNamedParameter(typeof(IPvpPowerupFlyAnimator), "UserPowerups");

            // The opponent updaters mirror the user ones, but every named dependency is resolved
            // with an Opponent key.
            builder.Register<IPvpOpponentCardUpdater, PvpOpponentWhackAMolePowerupUpdater>()
                   .WithResolveNamedParameter(typeof(IPvpPowerupsComponent), "OpponentPowerups")
                   .WithResolveNamedParameter(typeof(IPvpPowerupFlyAnimator), "OpponentPowerups");

            builder.Register<IPvpOpponentCardUpdater, PvpOpponentDaubPowerupUpdater>()
                   .WithResolveNamedParameter(typeof(IPvpPowerupsComponent), "OpponentPowerups")
                   .WithResolveNamedParameter(typeof(IPvpPowerupFlyAnimator), "OpponentPowerups")
                   .WithResolveNamedParameter(typeof(IPvpSquaresAnimationsComponent), "OpponentSquaresAnimations");

            // These keys are the names the controllers above ask for, so each controller gets its
            // own side's fog command.
            builder.Register<IShowFogPowerupCommand, ShowUserFogPowerupCommand>()
                   .Keyed("UserPowerups");

            builder.Register<IShowFogPowerupCommand, ShowOpponentFogPowerupCommand>()
                   .Keyed("OpponentPowerups");

            builder.Register<IPvpModuleConfigProcessor, PvpPowerupsModuleConfigProcessor>();

            builder.Register<IPvpPowerupDataConverter, PvpPowerupDataConverter>();

            builder.Register<IPvpPowerupsViewsFactory, PvpPowerupsViewsFactory>();

            // The keys match the named parameters given to the updaters, which picks the flying
            // placeholder of the matching side.
            builder.Register<IPvpPowerupFlyAnimator, PvpUserPowerupFlyAnimator>()
                   .Keyed("UserPowerups");

            builder.Register<IPvpPowerupFlyAnimator, PvpOpponentPowerupFlyAnimator>()
                   .Keyed("OpponentPowerups");

            // These views are marked as externally owned, so the container does not dispose them.
            // Their disposal is left to the code that receives them.
            builder.Register<IPvpUserPowerupIconView, PvpUserPowerupIconView>()
                   .ExternallyOwned();

            builder.Register<IPvpPowerupIconView, PvpPowerupIconView>()
                   .ExternallyOwned();

            builder.Register<IPvpFlyPowerupModifierView, PvpFlyPowerupModifierView>()
                   .ExternallyOwned();

            builder.Register<IPvpFogPowerupView, PvpFogPowerupView>()
                   .ExternallyOwned();
        }
    }
}
