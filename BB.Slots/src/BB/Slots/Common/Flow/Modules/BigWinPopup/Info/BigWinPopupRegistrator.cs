/*
 * Registers BigWinState and its transitions with the slot state machine, and registers both
 * versions of the popup view.
 */
using BB.Slots.Common.Flow.Modules.BigWinPopup.Components;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Events;
using BB.Slots.Common.Flow.Modules.BigWinPopup.States;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Views;
using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Flow.Modules.PickGame.States;
using BB.Slots.Common.Flow.Modules.Spin.States;
using BB.Slots.Common.Flow.Modules.BonusSpin.States;
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Common.Info;

namespace BB.Slots.Common.Flow.Modules.BigWinPopup.Info
{
    internal class BigWinPopupRegistrator : DefaultModuleRegistrator<BigWinPopupModuleComponent>
    {
        public override void RegisterStates(SlotStatesRegistrar registrar, ISlotStatesConfigurator statesConfigurator)
        {
            // The state is both registered with the registrar and added to the configurator, and
            // the transitions below refer to it.
            registrar.RegisterState<BigWinState>();
            statesConfigurator.AddState<BigWinState>();
            // The start event is registered three times, pairing BigWinState with each play state
            // in turn: regular spins, bonus spins and pick game.
            statesConfigurator.AddTransition<IStartBigWinEvent, BigWinState, RegularSpinsState>();
            statesConfigurator.AddTransition<IStartBigWinEvent, BigWinState, BonusSpinsState>();
            statesConfigurator.AddTransition<IStartBigWinEvent, BigWinState, PickGameState>();
            // The stop event is registered only for RegularSpinsState paired with BigWinState, not
            // for bonus spins or pick game.
            statesConfigurator.AddTransition<IStopBigWinEvent, RegularSpinsState, BigWinState>();
        }

        public override void RegisterViews(SlotViewsRegistrar registrar)
        {
            registrar.RegisterView<BigWinPopupV1View>();
            registrar.RegisterView<BigWinPopupV2View>();
        }
    }
}
