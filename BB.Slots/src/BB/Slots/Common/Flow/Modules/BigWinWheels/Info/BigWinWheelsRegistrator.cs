/*
 * Adds the big win wheels module to the slot's state machine and view set, using
 * BigWinWheelsModuleComponent as the module component. Registration and configuration are separate
 * steps: the state is registered with the registrar and then added to the configurator before any
 * transition can target it.
 */
using BB.Slots.Common.Flow.Modules.BigWinWheels.Components;
using BB.Slots.Common.Flow.Modules.BigWinWheels.Events;
using BB.Slots.Common.Flow.Modules.BigWinWheels.States;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Flow.Modules.Common.States;
using BB.Slots.Common.Flow.Modules.PickGame.States;
using BB.Slots.Common.Flow.Modules.Spin.States;
using BB.Slots.Common.Flow.Modules.BonusSpin.States;
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Common.Info;
using BB.Slots.Features.BigWinWheels.Views;

namespace BB.Slots.Common.Flow.Modules.BigWinWheels.Info
{
    internal class BigWinWheelsRegistrator : DefaultModuleRegistrator<BigWinWheelsModuleComponent>
    {
        public override void RegisterStates(SlotStatesRegistrar registrar, ISlotStatesConfigurator statesConfigurator)
        {
            // The registrar registration and the configurator AddState are both needed before the
            // transitions below can use this state.
            registrar.RegisterState<BigWinWheelsState>();

            statesConfigurator.AddState<BigWinWheelsState>();

            // The start event leads into BigWinWheelsState from each of the four listed states:
            // slot entry, regular spins, bonus spins and pick game.
            statesConfigurator.AddTransition<IStartBigWinWheelsEvent, BigWinWheelsState, SlotEnterState>();
            statesConfigurator.AddTransition<IStartBigWinWheelsEvent, BigWinWheelsState, RegularSpinsState>();
            statesConfigurator.AddTransition<IStartBigWinWheelsEvent, BigWinWheelsState, BonusSpinsState>();
            statesConfigurator.AddTransition<IStartBigWinWheelsEvent, BigWinWheelsState, PickGameState>();
        }

        public override void RegisterViews(SlotViewsRegistrar registrar)
        {
            // The first six views are registered as interface-to-implementation pairs; the two
            // purchase button views are registered by concrete type only.
            registrar.RegisterView<IBigWinWheelView, BigWinWheelView>();
            registrar.RegisterView<IBigWinWheelsView, BigWinWheelsView>();
            registrar.RegisterView<IBigWinWheelsCollectionView, BigWinWheelsCollectionView>();
            registrar.RegisterView<IBigWinWheelsItemFrameView, BigWinWheelsItemFrameView>();
            registrar.RegisterView<IBigWinWheelsParticlesView, BigWinWheelsParticlesView>();
            registrar.RegisterView<IBigWinWheelsShareTemplateView, BigWinWheelsShareTemplateView>();
            registrar.RegisterView<BigWinWheelsV1PurchaseButtonView>();
            registrar.RegisterView<BigWinWheelsV2PurchaseButtonView>();
        }
    }
}
