/*
 * Drives the dragon character through two nodes looked up by id under the given root: a
 * state-machine holder that plays the flame, and a progress bar that shows the dragon's value.
 * Callers set the bar's maximum and value, then use the returned actions to run the flame and
 * drain the bar.
 */
using Monosyne.Actions;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Bingo.RoomModules.Hammer.Common.Models;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Utils;
using BB.Bingo.Common.MiniGame.Common;

namespace BB.Bingo.RoomModules.Hammer.MiniGame.Views
{
    public class HammerDragonComponent : IHammerDragonComponent
    {
        const string FireStatesId = "character_idle";
        const string DragonProgressId = "charachter_progress";
        const string FlameStartShowState = "pre_action";
        const string FlameActionState = "action";

        private readonly IControlComponentHolder _fireStates;
        private readonly ProgressBarNode _progress;

        public HammerDragonComponent(ContainerNode rootNode)
        {
            _fireStates = rootNode.FindById<IControlComponentHolder>(FireStatesId);
            _progress = rootNode.FindById<ProgressBarNode>(DragonProgressId);
        }

        public int ProgressValue
        {
            // The int cast drops any fraction left while the bar is being animated.
            get => (int)_progress.Numeric.Value;
            set => _progress.Numeric.Value = value;
        }

        public int ProgressMaxValue
        {
            set => _progress.Numeric.Max = value;
        }

        public int FlameActionDurationMs { get; }

        /// <summary>
        /// Reads the enter-action duration of the action state, so callers can time other steps to
        /// the flame.
        /// </summary>
        public float GetFlameActionDuration() => _fireStates.StateMachine.FindStateById(FlameActionState).EnterAction.DurationInMilliseconds;   
        public AbstractAction GetRunFlameAction() => _fireStates.ChangeStateAndWait(FlameStartShowState);
        /// <summary>
        /// Animates linearly from the current value down to 0 over durationMs.
        /// </summary>
        public AbstractAction GetProgressDecreasingAction(float durationMs) => new AnimateProgressBarValueAction(_progress, 0, durationMs, MathHelper.LinearFloatInterpolationDelegate);
    }
}
