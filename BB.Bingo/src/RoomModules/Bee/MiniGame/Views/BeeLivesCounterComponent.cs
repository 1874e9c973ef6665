/*
 * Shows the lives counter text and its states. It also builds an animation that counts the number
 * from an old value to a new one. The "change_counter" animation event is re-raised as
 * ReadyToChangeLivesCount.
 */
using System;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Views
{
    internal class BeeLivesCounterComponent : IBeeLivesCounterComponent
    {
        /// <summary>
        /// Starts with an empty handler, so it can be raised without subscribers.
        /// </summary>
        public event Action ReadyToChangeLivesCount = () => { };

        private readonly AbstractTextRendererNode _livesCounter;
        private readonly IControlComponentHolder _livesCounterStates;

        public BeeLivesCounterComponent(ContainerNode rootNode)
        {
            _livesCounter = rootNode.FindById<AbstractTextRendererNode>("lives_counter_tf");
            _livesCounterStates = rootNode.FindById<IControlComponentHolder>("lives_counter");

            rootNode.FindById<ContainerNode>("lives_counter").AddEventHandler("change_counter",
                e => ReadyToChangeLivesCount());
        }

        /// <summary>
        /// The count is written with plain ToString, with no comma formatting, unlike the
        /// character's point labels.
        /// </summary>
        public void SetLivesCount(int count) => _livesCounter.SetText(count.ToString());

        public Task SetNoBingoStateAsync() => _livesCounterStates.ToStateAsync("no_bingo");

        public Task SetHitStateAsync() => _livesCounterStates.ToStateAsync("hit");

        public void SetHiddenState() => _livesCounterStates.ToState("hidden");

        public void SetShowState() => _livesCounterStates.ToState("show");

        public AbstractAction GetLivesReplenishmentAction(int oldLivesCount, int newLivesCount, int incrementDurationMs)
        {
            // Returned unstarted for the caller to schedule. For example, 2 to 5 with 600 gives
            // the integer label values from 2 to 5, stepped linearly over 600, with the duration
            // converted to float.
            return new AnimateTextLabelIntValueAction(
                _livesCounter,
                oldLivesCount,
                newLivesCount,
                (float)incrementDurationMs,
                MathHelper.LinearIntInterpolationDelegate);
        }
    }
}
