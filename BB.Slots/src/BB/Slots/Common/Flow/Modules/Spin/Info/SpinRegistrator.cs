/*
 * Registers the regular-spins state with both the registrar and the states configurator, then maps
 * the start-regular-spins event into it from four source states.
 */
namespace BB.Slots.Common.Flow.Modules.Spin.Info
{
	using BB.Slots.Common.Flow.Modules.BigWinWheels.States;
	using BB.Slots.Common.Flow.Modules.BonusSpin.States;
	using BB.Slots.Common.Flow.Modules.Common.Info;
	using BB.Slots.Common.Flow.Modules.Common.States;
	using BB.Slots.Common.Flow.Modules.PickGame.States;
	using BB.Slots.Common.Flow.Modules.Spin.Components;
	using BB.Slots.Common.Flow.Modules.Spin.Events;
	using BB.Slots.Common.Flow.Modules.Spin.States;
	using BB.Slots.Common.Flow.StateMachine.Common;
	using BB.Slots.Common.Info;
	using Ioc;

	/// <summary>
	/// Regular spins can be entered from slot entry, bonus spins, the pick game and big win wheels.
	/// </summary>
	class SpinRegistrator : DefaultModuleRegistrator<SpinModuleComponent>
	{
		public override void RegisterStates(SlotStatesRegistrar registrar, ISlotStatesConfigurator statesConfigurator)
		{
			// RegularSpinsState is given to both the registrar and the configurator, and the
			// transitions below name it as their target.
			registrar.RegisterState<RegularSpinsState>();
			statesConfigurator.AddState<RegularSpinsState>();
			// Every transition uses the same event and differs only in the source state, so any
			// other source state needs its own line here.
			statesConfigurator.AddTransition<IStartRegularSpinsEvent, RegularSpinsState, SlotEnterState>();
			statesConfigurator.AddTransition<IStartRegularSpinsEvent, RegularSpinsState, BonusSpinsState>();
			statesConfigurator.AddTransition<IStartRegularSpinsEvent, RegularSpinsState, PickGameState>();
			statesConfigurator.AddTransition<IStartRegularSpinsEvent, RegularSpinsState, BigWinWheelsState>();
		}
	}
}
