/*
 * Registers the secret key modifier in two stages. Load adds only a module bootstrapper and the
 * shared info provider, and every other service is registered in LoadAtBootstrap, which the
 * bootstrapper receives as its ICompositionModule. These registrations cover the module and card
 * controllers, the mini-game, the card, button, summary and animation views, their factories, the
 * path resolvers, and the round summary state with its factory.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.BingoCards.Card.BingoButton;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomModules.SecretKey.Common;
using BB.Bingo.RoomModules.SecretKey.MiniGame;
using BB.Bingo.RoomModules.SecretKey.MiniGame.Views;
using BB.Bingo.RoomModules.SecretKey.Round;
using BB.Bingo.RoomModules.SecretKey.Round.Views;
using BB.Bingo.RoomModules.SecretKey.RoundSummary;
using BB.Bingo.RoomModules.SecretKey.RoundSummary.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.SecretKey
{
    class SecretKeyModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // LoadAtBootstrap is wrapped in a ModuleSource and passed as the bootstrapper's
            // ICompositionModule parameter instead of being run here.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<ISecretKeyInfoProvider>>()
                   .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            // One registration serves ISecretKeyInfoProvider, IModuleCollector and
            // IModuleInfoProvider, scoped to the lifetime scope that matches the "Bingo" tag.
            builder.Register<SecretKeyInfoProvider>().As<ISecretKeyInfoProvider>().As<IModuleCollector>().As<IModuleInfoProvider>()
                   .InstancePerMatchingLifetimeScope("Bingo");
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<SecretKeyModuleController, ISecretKeyInfoProvider>>();
            builder.RegisterController<SecretKeyModuleController>();
            builder.Register<SecretKeyMiniGame>().ExternallyOwned();
            builder.Register<IRoundMiniGameFactory, SecretKeyMiniGameFactory>();
            builder.RegisterController<SecretKeyCardController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            // The view registrations are marked ExternallyOwned. SecretKeyState, for example,
            // removes and disposes the summary view itself when it exits.
            builder.Register<ISecretKeyCardIconView, SecretKeyCardIconView>().ExternallyOwned();
            builder.Register<IBingoButtonView, SecretKeyBingoButtonView>().ExternallyOwned();
            builder.Register<ISecretKeyMiniGameView, SecretKeyMiniGameView>().ExternallyOwned();
            builder.Register<ISecretKeySummaryView, SecretKeySummaryView>().ExternallyOwned();
            builder.Register<ISecretKeyMiniGameAnimView, SecretKeyMiniGameAnimView>().ExternallyOwned();
            builder.Register<ISecretKeySummaryAnimView, SecretKeySummaryAnimView>().ExternallyOwned();
            builder.Register<ISecretKeyMiniGameInternalView, SecretKeyMiniGameInternalView>().ExternallyOwned();

            builder.Register<ISecretKeyMiniGameViewsFactory, SecretKeyMiniGameViewsFactory>();
            builder.Register<ISecretKeyInternalViewFactory, SecretKeyInternalViewFactory>();
            builder.Register<ISecretKeySummaryCounterFactory, SecretKeySummaryCounterFactory>();
            builder.Register<ISecretKeyCardAnimationFactory, SecretKeyCardAnimationFactory>();
            builder.Register<ISecretKeyCardViewsAbstractFactory, SecretKeyCardViewsAbstractFactory>();
            builder.Register<ISecretKeySummaryViewFactory, SecretKeySummaryViewFactory>();
            builder.Register<IBingoButtonPathResolver, SecretKeyBingoButtonPathResolver>();
            builder.Register<ISecretKeySummaryAnimViewFactory, SecretKeySummaryAnimViewFactory>();

            // The same path resolver also serves IModSoundPathResolver.
            builder.Register<ISecretKeyPathResolver, SecretKeyPathResolver>().As<IModSoundPathResolver>();
            builder.Register<IRoundSummaryStatesSetFactory, SecretKeyStateFactory>();
            // Registered as the concrete type because SecretKeyStateFactory builds its states
            // through a Func<RoundSummaryStateParameters, SecretKeyState> dependency.
            builder.Register<SecretKeyState>();
        }
    }
}
