/*
 * Wires Daub By Color into the container. Load registers the bootstrapper, data converter and info
 * provider at once. It hands LoadAtBootstrap to the bootstrapper as a module source, so everything
 * else is registered later. Services that several controllers must share get one instance per
 * Bingo lifetime scope.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.BingoCards.Card.Daub.Strategies;
using BB.Bingo.RoomModules.DaubByColor.Common;
using BB.Bingo.RoomModules.DaubByColor.Common.Communication.Services;
using BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar;
using BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.DaubByColor
{
    /// <summary>
    /// Registers the DaubByColor feature in two stages: its info provider and data converter now, its
    /// controllers, services and views only when the module bootstraps.
    /// </summary>
    internal class DaubByColorModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The bootstrapper receives LoadAtBootstrap as its ICompositionModule parameter, so
            // none of that method's registrations run during Load.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IDaubByColorInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            builder.Register<IDaubByColorDataConverter, DaubByColorDataConverter>();
            // Also exposed as IModuleCollector with one instance per Bingo scope, so both
            // interfaces reach the same provider.
            builder.Register<IDaubByColorInfoProvider, DaubByColorInfoProvider>().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<DaubByColorModuleController, IDaubByColorInfoProvider>>();
            builder.RegisterController<DaubByColorModuleController>();
            // One instance per Bingo scope, like the aggregator below, so all card bar controllers
            // and the side bar share the same events.
            builder.Register<IDaubByColorCommunicationService, DaubByColorCommunicationService>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<DaubByColorEventAggregator>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IDaubByColorViewsFactory, DaubByColorViewsFactory>();
            builder.Register<IDaubByColorAnimator, DaubByColorAnimator>();
            builder.RegisterController<DaubByColorCardBarController>();
            builder.Register<IDaubStrategy, DaubByColorDaubStrategy>();
            // One registration under three interfaces, so idle, sound and view paths all come from
            // the same scoped resolver.
            builder.Register<DaubByColorPathResolver>().As<IModIdlePathResolver>().As<IModSoundPathResolver>().As<IDaubByColorPathResolver>().InstancePerMatchingLifetimeScope("Bingo");
            builder.RegisterController<DaubByColorRoundSideBarController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            // Views are externally owned, so the container does not dispose them; whoever creates
            // a view must dispose it.
            builder.Register<IDaubByColorCrazyEffectPartView, DaubByColorCrazyEffectPartView>().ExternallyOwned();
            builder.Register<IDaubByColorCreatureComponent, DaubByColorCreatureComponent>();
            builder.Register<IDaubByColorDaubAnimView, DaubByColorDaubAnimView>().ExternallyOwned();
            builder.Register<IDaubByColorFlyEffectTreasureView, DaubByColorFlyEffectTreasureView>().ExternallyOwned();
            builder.Register<IDaubByColorRoundSideBarView, DaubByColorRoundSideBarView>().ExternallyOwned();
            builder.Register<IDaubByColorTileEffectAnimView, DaubByColorTileEffectAnimView>().ExternallyOwned();
        }
    }
}
