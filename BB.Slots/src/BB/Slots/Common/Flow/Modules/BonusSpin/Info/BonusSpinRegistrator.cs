/*
 * Wires the bonus-spin module into the slot: it registers BonusSpinsState, adds it to the state
 * configurator with its transitions, and maps the two popup view interfaces to their concrete
 * classes. The module component itself comes through the generic base argument. Each transition
 * links IStartBonusSpinsEvent and BonusSpinsState with one other state.
 */
using BB.Slots.Common.Flow.Modules.BonusSpin.Components;
using BB.Slots.Common.Flow.Modules.BonusSpin.Events;
using BB.Slots.Common.Flow.Modules.BonusSpin.States;
using BB.Slots.Common.Flow.Modules.BonusSpin.Views;
using BB.Slots.Common.Flow.Modules.BigWinWheels.States;
using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Flow.Modules.Common.States;
using BB.Slots.Common.Flow.Modules.PickGame.States;
using BB.Slots.Common.Flow.Modules.Spin.States;
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Common.Info;

namespace BB.Slots.Common.Flow.Modules.BonusSpin.Info
{
    internal class BonusSpinRegistrator : DefaultModuleRegistrator<BonusSpinModuleComponent>
    {
        public override void RegisterStates(SlotStatesRegistrar registrar, ISlotStatesConfigurator statesConfigurator)
        {
            registrar.RegisterState<BonusSpinsState>();

            statesConfigurator.AddState<BonusSpinsState>();
            // The four listed states are slot enter, regular spins, pick game and big win wheels;
            // another state needs its own line here.
            statesConfigurator.AddTransition<IStartBonusSpinsEvent, BonusSpinsState, SlotEnterState>();
            statesConfigurator.AddTransition<IStartBonusSpinsEvent, BonusSpinsState, RegularSpinsState>();
            statesConfigurator.AddTransition<IStartBonusSpinsEvent, BonusSpinsState, PickGameState>();
            statesConfigurator.AddTransition<IStartBonusSpinsEvent, BonusSpinsState, BigWinWheelsState>();
        }

        public override void RegisterViews(SlotViewsRegistrar registrar)
        {
            // These mappings serve the view interfaces that BonusSpinModuleComponent requests in
            // its ShowSlotPopupAsync calls.
            registrar.RegisterView<IBonusEndPopupView, BonusEndPopupView>();
            registrar.RegisterView<IBonusStartPopupView, BonusStartPopupView>();
        }
    }
}
