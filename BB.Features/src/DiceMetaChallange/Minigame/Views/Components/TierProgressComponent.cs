/*
 * Shows progress across board tiles on one bar. SetData stores the model and tile count,
 * SetProgress places the bar without animation, and SetAnimationDuration sets the tween length.
 * GetProgressAnimation returns an action that enters the "increment" state and then tweens the bar
 * linearly to the target. SetData must run before the other two methods, because both read the
 * stored values.
 */
using System;
using BB.Features.DiceMetaChallange.Infrastructure.Models;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.DiceMetaChallange.Minigame.Views.Components
{
    internal class TierProgressComponent : ITierProgressComponent
    {
        private readonly IControlComponentHolder _progressAnimationStates;
        private readonly ProgressBarNode _currentTileProgressBar;
        private DiceMetaMinigameModel _model;
        private int _tilesCount;
        /// <summary>
        /// Stays 0 until SetAnimationDuration is called, in which case the tween has no length.
        /// </summary>
        private int _progressDurationMs;

        public TierProgressComponent(AbstractNode componentRootNode)
        {
            _currentTileProgressBar = componentRootNode.FindById<ProgressBarNode>("progress");
            _progressAnimationStates = componentRootNode.FindById<IControlComponentHolder>("progress_anim");
        }

        public void SetData(DiceMetaMinigameModel model, int tilesCount)
        {
            _model = model;
            _tilesCount = tilesCount;
        }

        public AbstractIntervalAction GetProgressAnimation(int currentTileIndex)
        {
            // The target counts whole passes of the board plus the current tile. For example, tile
            // index 3 with TilesCount 20 and TiersProgress.Value 2 gives 3 + 20 * 2 = 43.
            var progress = currentTileIndex + _model.TilesCount * _model.TiersProgress.Value;
            // When the bar is already within 1e-5 of the target, the shared empty action is
            // returned and the "increment" state is not entered.
            if (Math.Abs(_currentTileProgressBar.Numeric.Value - progress) < 1e-05f)
            {
                return EmptyAction.Instance;
            }
            
            return new SequenceInterval(
                new FuncIntervalAction(
                    () => _progressAnimationStates.ToState("increment"),
                    true),
                new AnimateProgressBarValueAction(
                    _currentTileProgressBar,
                    progress,
                    _progressDurationMs,
                    MathHelper.LinearInterpolation));
        }

        public void SetProgress(int currentTileIndex)
        {
            // Uses the count stored by SetData, which is 0 if SetData has not been called yet.
            _currentTileProgressBar.Numeric.SetValues(0, currentTileIndex, _tilesCount);
        }

        public void SetAnimationDuration(int progressDurationMs)
        {
            _progressDurationMs = progressDurationMs;
        }
    }
}
