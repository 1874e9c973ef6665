/*
 * Gathers interval actions in a list through chained Add calls, and Build wraps them into one
 * composite action that runs either in order or in parallel. Build clears the list after wrapping
 * it, so the next Add call starts a new batch. The progressive fly helper appends three entries: a
 * step that animates the item and plays a sound, the move, and an end-flagged step that removes
 * and disposes the view. The pick game helper appends a single nested sequence that switches state
 * and then moves.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views;
using BB.Slots.Common.Sounds;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.ScatterGame.Common.Views;
using BB.Utils;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Networking.Services
{
    internal class SequenceIntervalActionBuilder : ISequenceIntervalActionBuilder
    {
        private readonly List<AbstractIntervalAction> _actions = new List<AbstractIntervalAction>();
        [NotNull]
        private readonly IMachineSoundModel _machineSoundModel;
        [NotNull]
        private readonly ISlotScenesProvider _slotScenesProvider;
        
        
        public SequenceIntervalActionBuilder([NotNull] IMachineSoundModel machineSoundModel, [NotNull] ISlotScenesProvider slotScenesProvider)
        {
            _machineSoundModel = machineSoundModel;
            _slotScenesProvider = slotScenesProvider;
        }
        

        public AbstractIntervalAction Build(bool parallel = false)
        {
            // With nothing queued, Build returns a bare EmptyIntervalAction instead of an empty
            // sequence or parallel.
            if(_actions.IsNullOrEmpty())
                return new EmptyIntervalAction();
            AbstractIntervalAction result;
            if (parallel)
                result = new ParallelInterval(_actions);
            else
                result = new SequenceInterval(_actions);
            _actions.Clear();
            return result;
        }
        
        public ISequenceIntervalActionBuilder AddFuncIntervalAction(Action action, bool doActionOnEnd = false)
        {
            _actions.Add(new FuncIntervalAction(action, doActionOnEnd));
            return this;
        }

        public ISequenceIntervalActionBuilder AddEmptyIntervalAction(int delay = 0)
        {
            _actions.Add(new EmptyIntervalAction(delay));
            return this;
        }

        public ISequenceIntervalActionBuilder AddAbstractAction(AbstractIntervalAction action)
        {
            _actions.Add(action);
            return this;
        }
        
        public ISequenceIntervalActionBuilder AddProgressiveFlyItemAction(IProgressItemView item, Vector2D startPosition, Vector2D endPosition)
        {
            // The start callback, the move and the cleanup are added as three separate entries, so
            // their order holds only when Build runs them as a sequence. Built in parallel, they
            // would all start together.
            _actions.Add(new FuncIntervalAction(() =>
            {
                item.Animate();
                _machineSoundModel.GetCustomSound("progress_fly").Play(true);
            }));
            _actions.Add(item.Content.GetMoveAction(startPosition, endPosition, item.AnimDuration));
            _actions.Add(new FuncIntervalAction(() =>
            {
                // The view is removed from the machine container and then disposed, in a step
                // flagged to act on its end.
                _slotScenesProvider.Layout.MachineContainer.RemoveChild(item);
                item.Dispose();
            }, true));
            return this;
        }

        public ISequenceIntervalActionBuilder AddPickGameFlyItemAction(IScatterFlyItemView flyItem, PickAction action, AbstractNode to, AbstractNode from)
        {
            // The pick action picks a control state name, and that state's duration sets how long
            // the move takes.
            var stateName = PickActionEventsMapping.Mapping[action];
            var time = flyItem.Control.FindStateDuration(stateName);
            // The state is entered right away, when this method is called, and again when the
            // queued step below runs.
            flyItem.Control.ToState(stateName);
            _actions.Add(new SequenceInterval(new FuncIntervalAction(() =>
            {
                flyItem.Control.ToState(stateName);
            }, true),
                flyItem.Content.GetMoveAction(to, time, from)
                ));
            return this;
        }
    }
}
