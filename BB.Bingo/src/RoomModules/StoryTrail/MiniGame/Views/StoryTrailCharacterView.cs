/*
 * Drives a trail character node by switching named animation states for walking, stopping,
 * turning, idling and being hit. It also wraps a progress bar whose value changes are forwarded
 * through ProgressChanged. Callers either set the bar directly with SetProgress or get an action
 * that animates it at a given speed. The last idle state chosen decides which hit animation plays.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using System;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal class StoryTrailCharacterView : UiControl, IStoryTrailCharacterView
    {
        private readonly IControlComponentHolder _characterStates;
        private readonly ProgressBarNode _progressBar;
        /// <summary>
        /// Set by the two idle setters and false until SetBackIdleState is called, so HitAsync
        /// plays the front hit until then.
        /// </summary>
        private bool _isBackIdleStateActive;

        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event Action<float> ProgressChanged = _ => { };
        
        public StoryTrailCharacterView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
            _characterStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("character");
            _progressBar = rootNode.FindByIdAndVerify<ProgressBarNode>("character_progress");
            _progressBar.ValueChange += progress => ProgressChanged(progress);

            FocusPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("focus_point");
        }

        /// <summary>
        /// Converts the focus point's local position through its parent into world coordinates.
        /// </summary>
        public Vector2D CurrentWorldPosition => FocusPlaceholder.Parent.CalculateLocalToWorld(FocusPlaceholder.TransformModel.Position);
        public ContainerNode FocusPlaceholder { get; }

        public void SetProgress(int progress, int max)
        {
            _progressBar.Numeric.SetValues(0, progress, max);
        }

        public AbstractAction GetAnimatedProgressAction(float progress, float movementSpeed)
        {
            // Gives the duration in ms to cover the gap as a percentage of the bar, moving at
            // movementSpeed percent per second. For example, value 20, target 50, max 100 and
            // speed 10 give 30 / 100 * 100 = 30, then 30 / 10 = 3, then 3 * 1000 = 3000 ms.
            var duration = (progress - _progressBar.Numeric.Value) / _progressBar.Numeric.Max * 100 / movementSpeed * 1000;
            return new AnimateProgressBarValueAction(_progressBar, progress, (int)duration,
                MathHelper.LinearFloatInterpolationDelegate);
        }

        public void SetStartMovementState()
        {
            _characterStates.ToState("start_walk");
        }

        public Task SetStopMovementStateAsync()
        {
            return _characterStates.ToStateAsync("stop");
        }

        public Task SetTurnStateAsync()
        {
            return _characterStates.ToStateAsync("turning");
        }
        
        public void SetIdleState()
        {
            _characterStates.ToState("idle");
            _isBackIdleStateActive = false;
        }
        
        public void SetBackIdleState()
        {
            _characterStates.ToState("back_idle");
            _isBackIdleStateActive = true;
        }

        public Task HitAsync()
        {
            return _characterStates.ToStateAsync(_isBackIdleStateActive ? "back_idle_hit" : "idle_hit");
        }
    }
}
