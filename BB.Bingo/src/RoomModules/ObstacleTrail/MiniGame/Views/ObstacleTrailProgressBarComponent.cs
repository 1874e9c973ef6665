/*
 * Drives a segmented obstacle progress bar: a fill value, a completed/total counter text, and
 * obstacle views placed into indexed placeholders. SetupProgressBarObstacles must run first,
 * because every other member indexes into ProgressBarObstacleViews, which is null until then.
 * _currentProgressBarObstacleIndex is the shared cursor, and the async methods advance it only
 * after their animation finishes without cancellation. UpdateProgressBarObstacleAsync picks one of
 * two paths. While the remaining obstacles exceed the finish window, views shift through the
 * placeholders and one placeholder is refilled by AddNewObstacle. Once they fit, the fill grows
 * one section per obstacle.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Actions;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using BB.Bingo.RoomModules.ObstacleTrail.Common.Models;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal class ObstacleTrailProgressBarComponent : IObstacleTrailProgressBarComponent
    {
        private readonly IControlComponentHolder _progressBarStates;
        private readonly IControlComponentHolder _obstacleStates;
        private readonly IControlComponentHolder _progressStartStates;
        private readonly IControlComponentHolder _behindScreenLightStates;
        private readonly AbstractTextRendererNode _obstacleCountTextNode;
        private readonly ProgressBarNode _progressBar;

        /// <summary>
        /// Placeholders found by the "milestone_" prefix, keyed by index; setup and AddNewObstacle
        /// address them as 0..Count-1, and Count caps how many views are attached at once.
        /// </summary>
        private readonly Dictionary<int, ContainerNode> _obstaclePlaceholders;

        /// <summary>
        /// Size of the final window of obstacles, and the divisor basis for the section size of the
        /// fill.
        /// </summary>
        private int _maxFinishObstacleCount;
        /// <summary>
        /// Position of the active obstacle in ProgressBarObstacleViews; it is set from the model
        /// list at setup.
        /// </summary>
        private int _currentProgressBarObstacleIndex;

        public ObstacleTrailProgressBarComponent(ContainerNode rootNode)
        {
            _progressBarStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bg_pbar");
            _obstacleCountTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_pbar_main");
            _progressBar = rootNode.FindByIdAndVerify<ProgressBarNode>("pbar_milestone");
            _obstacleStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("obstacles_cont");
            _progressStartStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("pbar_anim_cont");
            _obstaclePlaceholders = rootNode.FindIndexed<ContainerNode>("milestone_");
            BehindScreenPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("milestone_behind_screen");
            _behindScreenLightStates = BehindScreenPlaceholder.FindByIdAndVerify<IControlComponentHolder>("light");
        }

        public IReadOnlyList<IObstacleTrailProgressBarObstacleView> ProgressBarObstacleViews { get; private set; }

        /// <summary>
        /// Window that starts at the cursor; e.g. cursor 3 and window 4 yield views 3..6.
        /// </summary>
        public IEnumerable<IObstacleTrailProgressBarObstacleView> ProgressBarVisibleObstacleViews =>
            ProgressBarObstacleViews.Skip(_currentProgressBarObstacleIndex).Take(_maxFinishObstacleCount);

        public ContainerNode BehindScreenPlaceholder { get; }

        public int MaxProgressBarObstacleCount => _obstaclePlaceholders.Count;

        /// <summary>
        /// True when the remaining obstacles, the current one included, fit the window; e.g. 10
        /// views, cursor 6, window 4 gives 10-6=4 ≤ 4, so true.
        /// </summary>
        private bool IsFinishObstacles => ProgressBarObstacleViews.Count - _currentProgressBarObstacleIndex <= _maxFinishObstacleCount;

        public void SetupProgressBar(int completedObstacles, int obstacleCount, bool showStartOfTier)
        {
            _obstacleCountTextNode.SetText($"{completedObstacles}/{obstacleCount}");
            _progressStartStates.ToState(showStartOfTier ? "empty" : "show");
            // "default" is the bar for the final stretch and "extended" is the bar while obstacles
            // still shift, chosen from the cursor set in SetupProgressBarObstacles.
            _progressBarStates.ToState(IsFinishObstacles ? "default" : "extended");
        }

        public Task ShowAppearanceProgressAsync()
        {
            return _progressStartStates.ToStateAsync("intro");
        }

        public Task HideProgressAsync()
        {
            return _progressStartStates.ToStateAsync("hide");
        }

        public void ShowBehindScreenLightAnimation()
        {
            _behindScreenLightStates.ToState("light_anim");
        }

        public void HideBehindScreenLightAnimation()
        {
            _behindScreenLightStates.ToState("empty");
        }

        /// <summary>
        /// Animates the fill to one section short of the slider indent, then marks the current
        /// obstacle active unless the token was cancelled.
        /// </summary>
        public async Task FirstIncreaseProgressBarAsync(float progressBarSliderIndent, float duration, CancellationToken token)
        {
            await ActionUtils.StartActionAsync(new AnimateProgressBarValueAction(_progressBar,
                GetProgressBarSectionSize() - progressBarSliderIndent, duration), _progressBar.FramePulse, token);
            if (!token.IsCancellationRequested)
            {
                ProgressBarObstacleViews[_currentProgressBarObstacleIndex].ShowActiveProgressBarObstacle();
            }
        }

        public void SetPositionProgressBar(float progressBarSliderIndent, float obstacleValue, float obstacleMaxValue)
        {
            // Jumps without animation to the cursor's section end minus the indent; e.g. Max 100,
            // section 20, cursor 1, indent 2 gives 20*2-2=38.
            _progressBar.Numeric.Value = GetProgressBarSectionSize() * (_currentProgressBarObstacleIndex + 1) -
                                         progressBarSliderIndent;
            ProgressBarObstacleViews[_currentProgressBarObstacleIndex].SetProgressBar(obstacleValue, obstacleMaxValue);
            ProgressBarObstacleViews[_currentProgressBarObstacleIndex].ShowActiveProgressBarObstacle();
        }

        public async Task UpdateProgressBarObstacleAsync(float progressBarSliderIndent, float duration, bool isLast, CancellationToken token)
        {
            // The check uses the cursor before any advance, so the step that brings the remainder
            // down to the window still takes the shifting path.
            if (IsFinishObstacles)
            {
                await IncreaseProgressBarAsync(progressBarSliderIndent, duration, isLast, token);
            }
            else
            {
                // The shift and the background animation run together; AddNewObstacle runs after
                // both, and by then ShowShiftProgressBarObstacleAsync has already moved the cursor
                // forward.
                await Task.WhenAll(ShowShiftProgressBarObstacleAsync(token), ShowUpdateProgressBarAsync());
                if (!token.IsCancellationRequested)
                {
                    AddNewObstacle();
                }
            }
        }

        public void SetupProgressBarObstacles(int maxFinishObstacleCount,
            IReadOnlyList<IObstacleTrailProgressBarObstacleView> progressBarObstaclesViews,
            IReadOnlyList<ObstacleTrailObstacleModel> progressBarObstacles,
            int currentObstacleNumber)
        {
            _maxFinishObstacleCount = maxFinishObstacleCount;
            // The cursor is the position of the model whose Number equals currentObstacleNumber.
            _currentProgressBarObstacleIndex = progressBarObstacles.IndexOf(o => o.Number == currentObstacleNumber);

            ProgressBarObstacleViews = progressBarObstaclesViews;
            // Views and models are paired by position, so the view list must be at least as long
            // as the model list.
            progressBarObstacles.ForEach((o, i) => ProgressBarObstacleViews[i]
                .SetupProgressBarObstacle(o.ToolTypeNeeded, o.Number, o.Id, o.ShowCompletionTooltip));

            // Only the first MaxProgressBarObstacleCount views get a placeholder; later views are
            // attached one by one by AddNewObstacle.
            ProgressBarObstacleViews.Take(MaxProgressBarObstacleCount)
                .ForEach((v, i) => _obstaclePlaceholders[i].AddChild(v));

            for (var i = 0; i < ProgressBarObstacleViews.Count; i++)
            {
                // Obstacles before the cursor are shown full (needed amount out of needed amount)
                // and complete.
                if (i < _currentProgressBarObstacleIndex)
                {
                    ProgressBarObstacleViews[i].SetProgressBar(progressBarObstacles[i].ToolAmountNeeded, progressBarObstacles[i].ToolAmountNeeded);
                    ProgressBarObstacleViews[i].ShowCompleteProgressBarObstacle();
                }
            }

            // With fewer views than the window, the state uses the view count (3 views, window 4
            // gives "show_3"); otherwise it uses the placeholder count.
            var obstacleStateNumber = ProgressBarObstacleViews.Count < maxFinishObstacleCount ? ProgressBarObstacleViews.Count : MaxProgressBarObstacleCount;
            _obstacleStates.ToState($"show_{obstacleStateNumber}");
        }

        public void ShowCompleteCurrentObstacle(int completedObstacles, int obstacleCount)
        {
            ProgressBarObstacleViews[_currentProgressBarObstacleIndex].ShowCompleteProgressBarObstacle();
            _obstacleCountTextNode.SetText($"{completedObstacles}/{obstacleCount}");
        }

        /// <summary>
        /// Recycles the placeholder of the obstacle just passed; e.g. 5 placeholders and a cursor
        /// now at 3 give index 2, and if 7 &lt; Count, view 2 is detached and view 7 goes into
        /// placeholder 2 % 5 = 2.
        /// </summary>
        public void AddNewObstacle()
        {
            var index = _currentProgressBarObstacleIndex - 1;
            if (index + MaxProgressBarObstacleCount < ProgressBarObstacleViews.Count)
            {
                ProgressBarObstacleViews[index].RemoveFromParent();
                var obstacle = ProgressBarObstacleViews[index + MaxProgressBarObstacleCount];
                _obstaclePlaceholders[index % MaxProgressBarObstacleCount].AddChild(obstacle);
            }
        }

        private async Task ShowShiftProgressBarObstacleAsync(CancellationToken token)
        {
            ProgressBarObstacleViews[_currentProgressBarObstacleIndex].HideObstacle();
            // The animation state is picked by the placeholder slot of the current obstacle, so
            // the slots cycle as the cursor grows.
            await _obstacleStates.ToStateAsync($"anim_{_currentProgressBarObstacleIndex % MaxProgressBarObstacleCount}", token);

            if (!token.IsCancellationRequested)
            {
                // The pre-increment moves the cursor before the next view is activated.
                ProgressBarObstacleViews[++_currentProgressBarObstacleIndex].ShowActiveProgressBarObstacle();
            }
        }

        private async Task IncreaseProgressBarAsync(float progressBarSliderIndent, float duration, bool isLast, CancellationToken token)
        {
            // Adds one section to the current fill; the last step also adds back the slider
            // indent, e.g. fill 38, section 20, indent 2 gives 58, or 60 when isLast.
            var value = isLast ? GetProgressBarSectionSize() + progressBarSliderIndent + _progressBar.Numeric.Value : GetProgressBarSectionSize() + _progressBar.Numeric.Value;
            ProgressBarObstacleViews[_currentProgressBarObstacleIndex].HideFinishObstacle();
            await ActionUtils.StartActionAsync(new AnimateProgressBarValueAction(_progressBar, value, duration), _progressBar.FramePulse, token);
            
            // On the last obstacle the cursor stays put, since no further view exists to activate.
            if (!token.IsCancellationRequested && !isLast)
            {
                ProgressBarObstacleViews[++_currentProgressBarObstacleIndex].ShowActiveProgressBarObstacle();
            }
        }

        private float GetProgressBarSectionSize()
        {
            // The fill is split into min(views, window)+1 equal sections; e.g. Max 100, 10 views,
            // window 4 gives 100/5=20.
            var obstacleCount = ProgressBarObstacleViews.Count > _maxFinishObstacleCount
                ? _maxFinishObstacleCount
                : ProgressBarObstacleViews.Count;

            return _progressBar.Numeric.Max / (obstacleCount + 1);
        }

        private Task ShowUpdateProgressBarAsync()
        {
            // Plays "anim" only on the shift after which the remainder equals the window; e.g. 10
            // views, window 4, cursor 5 gives 10-5-1=4, and the next IsFinishObstacles check is
            // true.
            return ProgressBarObstacleViews.Count - _currentProgressBarObstacleIndex - 1 ==
                _maxFinishObstacleCount ? _progressBarStates.ToStateAsync("anim") : Task.CompletedTask;
        }
    }
}
