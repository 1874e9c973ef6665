/*
 * Declares the default contents of a slot machine: which feature modules it has, which framework
 * and loose components are built and in what order, which view interfaces map to which view
 * classes, and which service classes back each service interface. Each category has a sealed
 * method that fills the registrar it is given, plus an empty virtual counterpart that takes the
 * same registrar type. Component registrars keep an ordered list, so the order of the Register
 * calls matters. The framework method also calls the base class's parameterless RegisterModules
 * partway through, so module contributions land between the rewards manager and the requestor.
 */
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Common.Components.Framework;
using BB.Slots.Common.Components.Loose;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow.Components;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Info;
using BB.Slots.Common.Flow.Modules.BigWinWheels.Info;
using BB.Slots.Common.Flow.Modules.BonusSpin.Info;
using BB.Slots.Common.Flow.Modules.BonusSpin.Views;
using BB.Slots.Common.Flow.Modules.CityProgress.Info;
using BB.Slots.Common.Flow.Modules.Common.Config;
using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Flow.Modules.ExpandingWild.Components;
using BB.Slots.Common.Flow.Modules.ExpandingWild.Info;
using BB.Slots.Common.Flow.Modules.GiftedSpin.Components;
using BB.Slots.Common.Flow.Modules.JackpotsV2.Info;
using BB.Slots.Common.Flow.Modules.MysterySymbol.Components;
using BB.Slots.Common.Flow.Modules.Nudge.Components;
using BB.Slots.Common.Flow.Modules.Paylines.Bonus.Components;
using BB.Slots.Common.Flow.Modules.Paylines.Delay.Components;
using BB.Slots.Common.Flow.Modules.Paylines.Regular.Components;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Info;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Overlay.Info;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Info;
using BB.Slots.Common.Flow.Modules.PickGame.Info;
using BB.Slots.Common.Flow.Modules.PickOption.Info;
using BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Info;
using BB.Slots.Common.Flow.Modules.ReelStopActions.Info;
using BB.Slots.Common.Flow.Modules.Spin.Info;
using BB.Slots.Common.Flow.Modules.SuperStack.Components;
using BB.Slots.Common.Flow.Modules.SwappingReels.Components;
using BB.Slots.Common.Flow.Modules.TransferringSymbols.Info;
using BB.Slots.Common.Flow.Modules.WildReels.V1.Components;
using BB.Slots.Common.Flow.Modules.WildReels.V2.Components;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Ui.Bottom;
using BB.Slots.Common.Ui.Popups;
using BB.Slots.Common.Ui.Popups.Base;
using BB.Slots.Common.Ui.Top;
using BB.Slots.Common.Views;
using BB.Slots.Common.Views.Bottom.V1;
using BB.Slots.Common.Views.Bottom.V2;
using BB.Slots.Common.Views.Paytable;
using BB.Slots.Common.Views.Sounds;
using BB.Slots.Common.Views.Top.V1;
using BB.Slots.Common.Views.Top.V2;
using BB.Slots.Features.PickGames.Views;

namespace BB.Slots.Common.Info
{
    /// <summary>
    /// Default slot setup; the sealed Register methods fix the base lists, while the empty
    /// Configure methods are the points a subclass overrides to change them.
    /// </summary>
    internal class DefaultSlotRegistrationsInfoProvider : AbstractSlotRegistrationsInfoProvider
    {
        /// <summary>
        /// Adds nothing of its own and passes the states configurator and the composer array to the
        /// base constructor unchecked, so null handling is left to the base class.
        /// </summary>
        public DefaultSlotRegistrationsInfoProvider(ISlotStatesConfigurator statesConfigurator, ISlotComponentRegistrarComposer[] composers)
            : base(statesConfigurator, composers)
        {
        }

        /// <summary>
        /// Order here is the order modules are visited in both passes of RegisterModules, so it
        /// sets the order of their states and components.
        /// </summary>
        protected sealed override void RegisterModules(SlotModulesRegistrar registrar)
        {
            // Base logic is registered first so it is visited before every feature module.
            registrar.RegisterModule<BaseLogicRegistrator>();
            // Spin and bonus spin are the first modules after base logic, so under the ordering
            // rule their states and components come before those of every feature module.
            registrar.RegisterModule<SpinRegistrator>();
            registrar.RegisterModule<BonusSpinRegistrator>();
            registrar.RegisterModule<BigWinWheelsRegistrator>();
            registrar.RegisterModule<PickGameRegistrator>();
            // Modules from here on that have no registrator class of their own go through the
            // generic DefaultModuleRegistrator, with their module component type as the type
            // argument.
            registrar.RegisterModule<DefaultModuleRegistrator<DelayModuleComponent>>();
            registrar.RegisterModule<DefaultModuleRegistrator<GiftedSpinModuleComponent>>();
            registrar.RegisterModule<DefaultModuleRegistrator<RegularPaylineModuleComponent>>();
            registrar.RegisterModule<DefaultModuleRegistrator<BonusPaylineModuleComponent>>();
            registrar.RegisterModule<CityProgressRegistrator>();
            registrar.RegisterModule<DefaultModuleRegistrator<MysterySymbolModuleComponent>>();
            registrar.RegisterModule<BigWinPopupRegistrator>();
            registrar.RegisterModule<ProgressiveJackpotRegistrator>();
            registrar.RegisterModule<DefaultModuleRegistrator<NudgeModuleComponent>>();
            registrar.RegisterModule<DefaultModuleRegistrator<SuperStackModuleComponent>>();
            registrar.RegisterModule<DefaultModuleRegistrator<SwappingReelsModuleComponent>>();
            // Both WildReels versions are registered, each through its own module component.
            registrar.RegisterModule<DefaultModuleRegistrator<WildReelsV1ModuleComponent>>();
            registrar.RegisterModule<DefaultModuleRegistrator<WildReelsV2ModuleComponent>>();
            registrar.RegisterModule<DefaultModuleRegistrator<ExpandingWildModuleComponent>>();
            // The common personal-progressive module comes before its unified and overlay
            // variants, so its states and components come before theirs.
            registrar.RegisterModule<PersonalProgressiveCommonRegistrator>();
            registrar.RegisterModule<UnifiedProgressiveRegistrator>();
            registrar.RegisterModule<ProgressiveOverlayRegistrator>();
            registrar.RegisterModule<ReelStopActionsRegistrator>();
            registrar.RegisterModule<PickOptionRegistrator>();
            registrar.RegisterModule<ExpandingWildRegistrator>();
            registrar.RegisterModule<TransferringSymbolsRegistrator>();
            registrar.RegisterModule<JackpotsV2Registrator>();
            // Registered last, so its states and components follow those of every other module in
            // both passes.
            registrar.RegisterModule<DefaultSelectionGameRegistrator>();
        }

        /// <summary>
        /// Left empty, so the module list above stands as registered; a subclass override receives
        /// the same registrar to change it.
        /// </summary>
        protected override void ConfigureModules(SlotModulesRegistrar registrar)
        {
        }

        // ReSharper disable once FunctionComplexityOverflow
        protected sealed override void RegisterFrameworkComponents(SlotComponentsRegistrar<FrameworkSlotComponentBase> registrar)
        {
            // List order is build order; components after this point can rely on those registered
            // above.
            registrar.Register<SlotPopupsComponent>();
            registrar.Register<SlotBettingComponent>();
            registrar.Register<SlotSceneComponent>();
            // The apparatus factory comes before the symbol wrapper and the apparatus manager, and
            // the reels flow factory follows the manager.
            registrar.Register<ApparatusFactoryComponent>();
            registrar.Register<SymbolWrapperComponent>();
            registrar.Register<ApparatusManagerComponent>();
            registrar.Register<ReelsFlowFactoryComponent>();
            registrar.Register<SlotSoundComponent>();
            registrar.Register<SlotRewardsManagerComponent>();
            // Module states and components land here, after the rewards manager and before the
            // requestor, state machine and play mode.
            RegisterModules();
            // Registered after modules, so the state machine follows every module state
            // registration.
            registrar.Register<SlotRequestorComponent>();
            // The state machine sits after the requestor and before play mode, which makes it the
            // second-to-last framework entry.
            registrar.Register<SlotStateMachineComponent>();
            // Play mode is the final framework entry, so under the build-order rule it can rely on
            // every framework and module component before it.
            registrar.Register<PlayModeComponent>();
        }

        /// <summary>
        /// An override can use RegisterAfter, Replace, Unregister or Configure on this registrar;
        /// each finds its target by exact type and throws if that type is not in the list. After
        /// Replace&lt;A, B&gt;, later calls must name B, because lookups ignore the aliases that
        /// keep A.
        /// </summary>
        protected override void ConfigureFrameworkComponents(SlotComponentsRegistrar<FrameworkSlotComponentBase> registrar)
        {
        }

        // ReSharper disable once FunctionComplexityOverflow
        protected sealed override void RegisterLooseComponents(SlotComponentsRegistrar<LooseSlotComponentBase> registrar)
        {
            // Loose components are registered after the framework list, which already holds module
            // framework components by this point.
            registrar.Register<ApparatusFlowComponent>();
            // The reels flow follows the apparatus flow, and both flows come before the UI
            // components.
            registrar.Register<ReelsFlowComponent>();
            // Both V1 and V2 top and bottom UI components are registered, matching the V1 and V2
            // views mapped in RegisterSlotViews.
            registrar.Register<TopUiV1Component>();
            registrar.Register<TopUiV2Component>();
            registrar.Register<BottomUiV1Component>();
            registrar.Register<BottomUiV2Component>();
            // The progressive jackpot widget is the last loose entry.
            registrar.Register<ProgressiveJackpotWidgetComponent>();
        }

        /// <summary>
        /// Left empty; the default loose list stays as registered unless a subclass override
        /// changes it.
        /// </summary>
        protected override void ConfigureLooseComponents(SlotComponentsRegistrar<LooseSlotComponentBase> registrar)
        {
        }

        // ReSharper disable once FunctionComplexityOverflow
        protected sealed override void RegisterSlotViews(SlotViewsRegistrar registrar)
        {
            // Maps each view interface to its implementation; both V1 and V2 top and bottom views
            // are registered.
            registrar.RegisterView<IBottomUiV1View, BottomUiV1View>();
            // The NoBww bottom view has its own interface and is mapped alongside the plain V1
            // bottom view, not in its place.
            registrar.RegisterView<IBottomUiV1NoBwwView, BottomUiV1NoBwwView>();
            registrar.RegisterView<IBottomUiV2View, BottomUiV2View>();
            // The V2 bottom UI has two info panel views, one custom and one builtin, each under
            // its own interface.
            registrar.RegisterView<ICustomBottomUiV2InfoPanelView, CustomBottomUiV2InfoPanelView>();
            registrar.RegisterView<IBuiltinBottomUiV2InfoPanelView, BuiltinBottomUiV2InfoPanelView>();
            registrar.RegisterView<ITopUiV1View, TopUiV1View>();
            registrar.RegisterView<ITopUiV2View, TopUiV2View>();
            registrar.RegisterView<ISlotPreloaderView, SlotPreloaderView>();
            registrar.RegisterView<IBackgroundView, BackgroundView>();
            registrar.RegisterView<IMachineView, MachineView>();
            registrar.RegisterView<ISymbolsView, SymbolsView>();
            // The single-symbol view and the symbols collection view are separate mappings with
            // different interfaces.
            registrar.RegisterView<ISymbolView, SymbolView>();
            registrar.RegisterView<ISymbolsDrawOrderView, SymbolsDrawOrderView>();
            registrar.RegisterView<ISlotSoundsView, SlotSoundsView>();
            registrar.RegisterView<ISharedSoundsView, SharedSoundsView>();
            registrar.RegisterView<IColorDataView, ColorDataView>();
            registrar.RegisterView<ICustomSpinButtonView, CustomSpinButtonView>();
            registrar.RegisterView<ICustomBetLabelView, CustomBetLabelView>();
            registrar.RegisterView<IAnticipatorTemplateView, AnticipatorTemplateView>();
            registrar.RegisterView<ICustomBetInstructionView, CustomBetInstructionView>();
            registrar.RegisterView<ICustomBetBadgeView, CustomBetBadgeView>();
            // Both paytable popup versions are mapped, matching the V1 and V2 registrations
            // elsewhere in this class.
            registrar.RegisterView<IPaytableV1Popup, PaytableV1Popup>();
            registrar.RegisterView<IPaytableV2Popup, PaytableV2Popup>();
            registrar.RegisterView<IPaylinesPopup, PaylinesPopup>();
            // A payline view and its empty and filled cell views are mapped separately, each to
            // its own class.
            registrar.RegisterView<IPaylineView, PaylineView>();
            registrar.RegisterView<IPaylineCellEmptyView, PaylineCellEmptyView>();
            registrar.RegisterView<IPaylineCellFilledView, PaylineCellFilledView>();
            registrar.RegisterView<IChoosePlayModePopup, ChoosePlayModePopup>();
            // The progressive goal popup is the last view mapping.
            registrar.RegisterView<IProgressiveGoalPopupView, ProgressiveGoalPopupView>();
        }

        /// <summary>
        /// Left empty; the default view mappings stand unless a subclass override changes them.
        /// </summary>
        protected override void ConfigureSlotViews(SlotViewsRegistrar registrar)
        {
        }

        /// <summary>
        /// Sealed like the other Register methods, so subclasses change services only through
        /// ConfigureServices.
        /// </summary>
        protected sealed override void RegisterServices(SlotServiceRegistrar registrar)
        {
            // Maps each service interface to its implementation; ConfigureServices and the
            // composers can change these afterwards.
            registrar.RegisterService<INodesPriorityConfig, DefaultNodesPriorityConfig>();
            registrar.RegisterService<IBettingManager, BettingManager>();
            registrar.RegisterService<ISpinBetsFactory, SpinBetsFactory>();
            registrar.RegisterService<IBottomUiFactory, BottomUiFactory>();
            registrar.RegisterService<ITopUiFactory, TopUiFactory>();
            // The reel enumerator, apparatus reel, reels engine and internal apparatus factories
            // are mapped as separate service interfaces.
            registrar.RegisterService<IReelEnumeratorFactory, ReelEnumeratorFactory>();
            registrar.RegisterService<IApparatusReelFactory, ApparatusReelFactory>();
            registrar.RegisterService<IReelsEngineFactory, ReelsEngineFactory>();
            registrar.RegisterService<IInternalApparatusFactory, InternalApparatusFactory>();
        }

        /// <summary>
        /// Left empty; the default service mappings stand unless a subclass override changes them.
        /// </summary>
        protected override void ConfigureServices(SlotServiceRegistrar registrar)
        {
        }
    }
}
