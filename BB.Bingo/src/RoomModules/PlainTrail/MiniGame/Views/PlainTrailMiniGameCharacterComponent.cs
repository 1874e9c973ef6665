/*
 * Wraps the trail character, which is found as the "item" child of the "progress_user" progress
 * bar. Progress is written to the bar's numeric value, named states drive the catch, run start and
 * run stop animations, and the "readyToRun" node event raises ReadyToStartMoving. The controller
 * waits for that event after starting the run and before it moves the character.
 */
using System;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.PlainTrail.MiniGame.Views
{
    internal class PlainTrailMiniGameCharacterComponent : IPlainTrailMiniGameCharacterComponent
    {
        private readonly ProgressBarNode _contentProgressBarNode;

        private readonly IControlComponentHolder _characterStates;
        private readonly AbstractNode _characterNode;

        public event Action ReadyToStartMoving = delegate { };
        
        public PlainTrailMiniGameCharacterComponent(AbstractNode rootNode)
        {
            _contentProgressBarNode = rootNode.FindByIdAndVerify<ProgressBarNode>("progress_user");
            _characterStates = _contentProgressBarNode.FindByIdAndVerify<IControlComponentHolder>("item");
            // The cast throws InvalidCastException if the "item" holder is not an AbstractNode.
            _characterNode = (AbstractNode)_characterStates;
            
            _contentProgressBarNode.FindByIdAndVerify<ContainerNode>("item").AddEventHandler("readyToRun", _ =>
            {
                ReadyToStartMoving.Invoke();
            });
        }
        
        public Task CatchBingoAsync()
        {
            return _characterStates.ToStateAsync("catch_bingo");
        }

        public void SetProgress(float value)
        {
            // The controller calls this each step with the interpolated progress value.
            _contentProgressBarNode.Numeric.Value = value;
        }

        public Task StartMovementAsync()
        {
            return _characterStates.ToStateAsync("run_start");
        }

        public Task StopMovementAsync()
        {
            return _characterStates.ToStateAsync("run_stop");
        }

        /// <summary>
        /// Builds a move from the character's current position to moveToPosition over durationMs.
        /// The caller must start the returned action.
        /// </summary>
        public AbstractIntervalAction GetMoveAction(Vector2D moveToPosition, int durationMs)
        {
            return _characterNode.GetMoveAction(_characterNode.TransformModel.Position, moveToPosition, durationMs);
        }
    }
}
