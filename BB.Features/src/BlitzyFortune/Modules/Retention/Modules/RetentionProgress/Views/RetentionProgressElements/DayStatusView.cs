/*
 * Shows the current retention day number and plays its animations, all through one "anim_states"
 * holder. The text and the hidden state are set at once. The jump, init and day-change getters
 * return actions that switch state and wait, so callers can chain them. The day-change action
 * first plays the increase or decrease state and only then writes the new number.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Views.RetentionProgressElements
{
    internal class DayStatusView : RetentionProgressElementView, IDayStatusView
    {
        private readonly AbstractTextRendererNode _dayStatusValue;
        private readonly IControlComponentHolder _dayStatusStates;

        public DayStatusView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Both nodes are found once by id: the text node holds the day number, and the state
            // holder carries every animation below.
            _dayStatusValue =
                _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_status_value");

            _dayStatusStates =
                _rootNode.FindByIdAndVerify<IControlComponentHolder>("anim_states");
        }

        public void SetProgressDay(int day) => _dayStatusValue.SetText(day.ToString());

        /// <summary>
        /// Applies the hidden state at once, with nothing to wait on.
        /// </summary>
        public void SetToHiddenState() => _dayStatusStates.ToState("hidden");

        public AbstractAction GetFishJumpAnimation() =>
            _dayStatusStates.GetActionToChangeStateAndWait("jump");

        public AbstractAction GetFishInitAnimation() =>
            _dayStatusStates.GetActionToChangeStateAndWait("fish_init");

        public AbstractAction GetStatusInitAnimation() =>
            _dayStatusStates.GetActionToChangeStateAndWait("status_init");

        /// <summary>
        /// Counts up or down in "anim_states", then shows the new day.
        /// </summary>
        public AbstractAction GetChangeProgressDayAnimation(int day, bool increase) =>
            new Sequence(
                _dayStatusStates.GetActionToChangeStateAndWait(increase ? "day_increase" : "day_decrease"),
                new FuncAction(() => SetProgressDay(day), true));
    }
}
