/*
 * Drives the side bar creature widget through named states of the "character_states" control
 * holder and the "progress_states" progress bar. It remembers the current creature id and whether
 * the charge-me tooltip is shown. The id is passed to CreatureReleased and CreatureChanged when
 * the matching node events fire. The tooltip flag selects the state an increase animation starts
 * from.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar.Views
{
    internal class DaubByColorCreatureComponent : IDaubByColorCreatureComponent
    {
        /// <summary>
        /// Starting with empty handlers lets Invoke run without null checks.
        /// </summary>
        public event Action<int> CreatureReleased = _ => { };
        public event Action<int> CreatureChanged = _ => { };
        
        private readonly IControlComponentHolder _characterStates;
        private readonly ProgressBarNode _progressBar;
        private bool _isTooltipShown;
        private int _creatureId;

        public DaubByColorCreatureComponent(AbstractNode rootNode)
        {
            _characterStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("character_states");
            _progressBar = rootNode.FindByIdAndVerify<ProgressBarNode>("progress_states");
            // The same "character_states" id is looked up again as a container node, because the
            // event handlers are attached to that node type.
            var characterStatesContainer = rootNode.FindByIdAndVerify<ContainerNode>("character_states");
            // _creatureId is read when the event fires, so handlers report the id set by the
            // latest ShowCreature or ChangeCreatureAsync.
            characterStatesContainer.AddEventHandler("creatureReleased", _ => CreatureReleased.Invoke(_creatureId));
            characterStatesContainer.AddEventHandler("creatureChanged", _ => CreatureChanged.Invoke(_creatureId));
        }

        public AbstractNode ProgressNode => _progressBar;

        public int CreatureId => _creatureId;

        public void ShowCreature(int creatureId)
        {
            _creatureId = creatureId;
            _characterStates.ToState("show");
        }

        public Task ChangeCreatureAsync(int creatureId)
        {
            _creatureId = creatureId;
            return _characterStates.ToStateAsync("change");
        }
        
        /// <summary>
        /// The holder is reset to "default" only after the "hide" state completes.
        /// </summary>
        public async Task HideCreatureAsync()
        {
            await _characterStates.ToStateAsync("hide");
            _characterStates.ToState("default");
        }
        
        /// <summary>
        /// The state name is built from the id, so state 2 selects "anim_2".
        /// </summary>
        public void ShowChargeMeTooltip(int state)
        {
            _isTooltipShown = true;
            _characterStates.ToState($"anim_{state}");
        }

        /// <summary>
        /// Acts only when a tooltip is shown, so repeated calls do not restart the "show" state.
        /// </summary>
        public void HideChargeMeTooltip()
        {
            if (_isTooltipShown)
            {
                _characterStates.ToState("show");
                _isTooltipShown = false;
            }
        }

        public Task ShowCompleteCreatureAsync()
        {
            return _characterStates.ToStateAsync("complete");
        }
        
        public void SetProgressBar(int value)
        {
            _progressBar.Numeric.Value = value;
        }

        /// <summary>
        /// Runs the creature state animation and the progress bar animation to value over
        /// increasingTime in parallel; the returned task follows that combined action and token.
        /// </summary>
        public Task IncreaseProgressAsync(int value, int increasingTime, CancellationToken token)
        {
            AbstractIntervalAction creatureAction;
            // Tooltip may appear between daubing events and may appear for several seconds
            // Therefore the animation doesn't start from the 'daub' state but one of the 'tooltip' states
            if (_isTooltipShown)
            {
                creatureAction = _characterStates.ChangeStateAndWait("tooltip_after_daub");
            }
            else
            {
                creatureAction = _characterStates.ChangeStateAndWait("daub");
            }

            _isTooltipShown = false;
            
            var action = new Parallel(creatureAction, new AnimateProgressBarValueAction(
                _progressBar, value, increasingTime, MathHelper.LinearFloatInterpolationDelegate));
            return action.StartActionAsync(_progressBar.FramePulse, token);
        }
    }
}
