/*
 * Registers the pick game module with the slot. The generic base ties in PickGameModuleComponent,
 * and the state registration adds PickGameState together with the transitions that lead to it on
 * IStartPickGameEvent. The view registration maps each pick game view interface to its concrete
 * view: the start and rescue popups, the scatter game variants, the mini game variants and the
 * wheel bonus view. StartPickGameEvent implements IStartPickGameEvent, so dispatching it drives
 * these transitions.
 */
using BB.Slots.Common.Flow.Modules.BigWinWheels.States;
using BB.Slots.Common.Flow.Modules.BonusSpin.States;
using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Flow.Modules.Common.States;
using BB.Slots.Common.Flow.Modules.PickGame.Components;
using BB.Slots.Common.Flow.Modules.PickGame.Events;
using BB.Slots.Common.Flow.Modules.PickGame.States;
using BB.Slots.Common.Flow.Modules.PickGame.Views;
using BB.Slots.Common.Flow.Modules.Spin.States;
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Common.Info;
using BB.Slots.Features.PickGames.MiniGame.AgentBacon.Views;
using BB.Slots.Features.PickGames.MiniGame.CatchinLeprechauns.PickAPot.Views;
using BB.Slots.Features.PickGames.MiniGame.CollectionGame.Views;
using BB.Slots.Features.PickGames.MiniGame.LuckyLady.Views;
using BB.Slots.Features.PickGames.MiniGame.MultiplierGame.Views;
using BB.Slots.Features.PickGames.MiniGame.Oz.Views;
using BB.Slots.Features.PickGames.ScatterGame.ZalnoRiaCove.Views;
using BB.Slots.Features.PickGames.ScatterGame.Common.Views;
using BB.Slots.Features.PickGames.ScatterGame.HogWild.Views;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Views;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Views.Rewards;
using BB.Slots.Features.PickGames.ScatterGame.PenguinCocktail.Views;
using BB.Slots.Features.PickGames.ScatterGame.Progressive.Views;
using BB.Slots.Features.PickGames.ScatterGame.Shogun.Views;
using BB.Slots.Features.PickGames.ScatterGame.Whodunit.Views;
using BB.Slots.Features.PickGames.WheelBonus.Common.Views;

namespace BB.Slots.Common.Flow.Modules.PickGame.Info
{
    internal class PickGameRegistrator : DefaultModuleRegistrator<PickGameModuleComponent>
    {
        public override void RegisterStates(SlotStatesRegistrar registrar, ISlotStatesConfigurator statesConfigurator)
        {
            // The state is both registered with the registrar and added to the configurator. The
            // transitions below refer to it through the configurator.
            registrar.RegisterState<PickGameState>();

            statesConfigurator.AddState<PickGameState>();

            // IStartPickGameEvent pairs PickGameState with each of four states: slot enter,
            // regular spins, bonus spins and big win wheels. No other state is paired with
            // PickGameState here.
            statesConfigurator.AddTransition<IStartPickGameEvent, PickGameState, SlotEnterState>();
            statesConfigurator.AddTransition<IStartPickGameEvent, PickGameState, RegularSpinsState>();
            statesConfigurator.AddTransition<IStartPickGameEvent, PickGameState, BonusSpinsState>();
            statesConfigurator.AddTransition<IStartPickGameEvent, PickGameState, BigWinWheelsState>();
        }

        public override void RegisterViews(SlotViewsRegistrar registrar)
        {
            // Each view interface is mapped to exactly one concrete view. Adding a new pick game
            // variant means adding its pair here.
            registrar.RegisterView<IPickGameStartPopup, PickGameStartPopup>();
            registrar.RegisterView<IPickGameRescuePopup, PickGameRescuePopup>();
            registrar.RegisterView<IScatterPickGameView, ScatterPickGameView>();
            registrar.RegisterView<IScatterFlyItemView, ScatterFlyItemView>();
            registrar.RegisterView<IProgressiveScatterView, ProgressiveScatterView>();
            registrar.RegisterView<IHogWildScatterView, HogWildScatterView>();
            registrar.RegisterView<IShogunScatterView, ShogunScatterView>();
            registrar.RegisterView<IMemoryScatterView, MemoryScatterView>();
            registrar.RegisterView<IZalnoRiaCoveScatterView, ZalnoRiaCoveScatterView>();
            // The memory scatter game also needs its round and outro reward views, registered
            // alongside the main view above.
            registrar.RegisterView<IMemoryScatterRoundRewardView, MemoryScatterRoundRewardView>();
            registrar.RegisterView<IMemoryScatterOutroRewardView, MemoryScatterOutroRewardView>();
            registrar.RegisterView<IPenguinCocktailScatterView, PenguinCocktailScatterView>();
            registrar.RegisterView<IWhodunitScatterView, WhodunitScatterView>();
            registrar.RegisterView<ILuckyLadyScatterView, LuckyLadyScatterView>();
            registrar.RegisterView<IOzScatterView, OzScatterView>();
            registrar.RegisterView<IAgentBaconScatterView, AgentBaconScatterView>();
            registrar.RegisterView<IMultiplierGameView, MultiplierGameView>();
            registrar.RegisterView<ICollectionGameView, CollectionGameView>();
            // The collection game registers its item frame view separately from its main view.
            registrar.RegisterView<ICollectionGameItemFrameView, CollectionGameItemFrameView>();
            registrar.RegisterView<IPickAPotGameView, PickAPotGameView>();
            registrar.RegisterView<IWheelBonusGameView, WheelBonusGameView>();
        }
    }
}
