/*
 * Registers the mini-game services, controllers and views with the container builder when the
 * composition module is loaded. The monkey and mole betting games are both backed by
 * BettingGameViewBase behind their own view interfaces, and they share the betting reward and
 * bet-button views. The slots mini game gets its controllers, reel factory, views, path provider
 * and settings. The views are registered with ExternallyOwned, while the factories, providers and
 * settings are not.
 */
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Features.Slots.Reels;
using BB.Bingo.Room.Modules.Features.Slots.Views;
using BB.Bingo.RoomModules.MiniGames.BettingGame.Common.Views;
using BB.Bingo.RoomModules.MiniGames.BettingGame.Monkey;
using BB.Bingo.RoomModules.MiniGames.BettingGame.Mole;
using BB.Bingo.RoomModules.MiniGames.Common;
using BB.Bingo.RoomModules.MiniGames.Common.Communication;
using BB.Bingo.RoomModules.MiniGames.SlotsMiniGame;
using BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common;
using BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common.Views;
using BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Paytable;
using BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Reels;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.MiniGames
{
    internal class MiniGamesModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            // The API has one instance per lifetime scope tagged "Bingo", so every consumer
            // resolved inside the same such scope receives the same object.
            container.Register<IMiniGameApi, MiniGameApi>().InstancePerMatchingLifetimeScope("Bingo");
            container.Register<IMiniGameFactory, MiniGameFactory>();

            #region MonkeyGame

            container.RegisterController<MonkeyGameController>();
            // The mole game below maps to the same BettingGameViewBase, so at this level the two
            // games differ only in their controllers.
            container.Register<IMonkeyGameView, BettingGameViewBase>().ExternallyOwned();

            #endregion

            #region MoleGame

            container.RegisterController<MoleGameController>();
            container.Register<IMoleGameView, BettingGameViewBase>().ExternallyOwned();

            #endregion
            
            #region BettingGame

            container.Register<IBettingGameRewardView, BettingGameRewardView>().ExternallyOwned();
            container.Register<IBettingGameBetButtonView, BettingGameBetButtonView>().ExternallyOwned();

            #endregion

            #region SlotsMiniGame
            
            container.Register<IMiniGamePathProvider, MiniGamePathProvider>();

            container.Register<ISlotsMiniGameTooltipView, SlotsMiniGameTooltipView>().ExternallyOwned();

            container.RegisterController<SlotsMiniGameController>();
            
            container.RegisterController<SlotsMiniGamePaytableController>();
            container.RegisterController<SlotsMiniGameReelsController>();
            container.Register<IReelFactory, ReelFactory>();
            
            // The main view's IBingoRoomLayoutView dependency is resolved from the registration
            // named "BingoRoomLayout" rather than from the default one for that interface.
            container.Register<ISlotsMiniGameMainView, SlotsMiniGameMainView>()
                .ExternallyOwned()
                .WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            container.Register<ISlotsMiniGameRewardsView, SlotsMiniGameRewardsView>().ExternallyOwned();
            container.Register<ISlotsMiniGameHtgRewardsView, SlotsMiniGameRewardsHtgView>().ExternallyOwned();
            container.Register<ISlotsMiniGameRewardsViewFactory, SlotsMiniGameRewardsViewFactory>();
            container.Register<ISymbolsView, SymbolsView>().ExternallyOwned();
            container.Register<ISlotsMiniGameSoundsView, SlotsMiniGameSoundsView>().ExternallyOwned();

             
             // One instance per "Bingo" scope serves both IMiniGameModuleInfoProvider and
             // IModuleCollector, so whatever is collected through one interface is seen through
             // the other within that scope.
             container.Register<MiniGameModuleInfoProvider>()
                 .As<IMiniGameModuleInfoProvider>()
                 .As<IModuleCollector>()
                 .InstancePerMatchingLifetimeScope("Bingo");
            
            // The settings are registered as their concrete class with no interface, so consumers
            // depend on SlotsMiniGameSettings directly.
            container.Register<SlotsMiniGameSettings>();

            container.Register<IHtgCityTitleView, HtgCityTitleView>().ExternallyOwned();

            #endregion
        }
    }
}
