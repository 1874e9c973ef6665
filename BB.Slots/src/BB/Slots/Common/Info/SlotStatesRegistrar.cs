/*
 * Collects the state types a slot uses, as Type values in the order registered; composers can add,
 * remove or swap them before Registrations is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Slots.Common.Flow.StateMachine.States;
using Ioc;

namespace BB.Slots.Common.Info
{
    /// <summary>
    /// Collects slot states registration infos from <see cref="ISlotComponentRegistrarComposer"/>
    /// </summary>
    internal class SlotStatesRegistrar
    {
        private readonly List<Type> _registeredStates = new List<Type>();

        public IEnumerable<Type> Registrations => _registeredStates;

        /// <summary>
        /// No duplicate check, so registering a state twice lists its type twice.
        /// </summary>
        public void RegisterState<TState>()
            where TState : ISlotState
        {
            _registeredStates.Add(typeof(TState));
        }

        public void ReplaceState<TOld, TNew>()
            where TOld : ISlotState
            where TNew : ISlotState
        {
            UnregisterState<TOld>();
            RegisterState<TNew>();
        }

        public void UnregisterState<TState>() where TState : ISlotState
        {
            // Compares exact types, so subclasses of TState stay registered, unlike the is test in
            // SlotModulesRegistrar.
            _registeredStates.RemoveAll(r => r == typeof(TState));
        }
    }
}
