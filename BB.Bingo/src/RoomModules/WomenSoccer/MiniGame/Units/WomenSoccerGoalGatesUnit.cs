/*
 * Lays out the goal as a row of scoring targets and maps between aim progress in [0, 1], integer
 * goal points and target numbers. InitTargets must run first: it sorts targets by number, totals
 * their sizes into the goal's point size, and takes separator and value views from pools rebuilt
 * only on a tier change. SelectAim turns progress into points and a target. GetActualAimProgress
 * moves the aim to the edge of another target when the outcome differs.
 */
using System;
using Core.Utils;
using BB.Utils;
using BB.Assets;
using Monosyne;
using System.Threading;
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.WomenSoccer.Common.Models;
using System.Collections.Generic;
using BB.Bingo.RoomModules.WomenSoccer.Common;
using BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Units
{
    internal class WomenSoccerGoalGatesUnit : IWomenSoccerGoalGatesUnit, IDisposable
    {
        private readonly IWomenSoccerGoalGatesComponent _goalGatesComponent;
        private readonly IWomenSoccerViewsFactory _viewsFactory;
        private readonly IReadOnlyList<WomenSoccerReboundTargetModel> _reboundTargets;

        private List<IWomenSoccerGoalGatesTargetSeparatorView> _separatorViews;
        private Dictionary<int, IWomenSoccerGoalGatesTargetValueView> _targetValueTextViewsMap;

        private ObjectPool<IWomenSoccerGoalGatesTargetSeparatorView> _separatorViewsPool;
        private ObjectPool<IWomenSoccerGoalGatesTargetValueView> _targetValueTextViewsPool;

        private IReadOnlyList<WomenSoccerTargetModel> _targets;

        private float _goalGatesSizeInPoints;

        private int _tierNumber;

        public WomenSoccerGoalGatesUnit(
            IWomenSoccerGoalGatesComponent goalGatesComponent,
            WomenSoccerConfig womenSoccerConfig,
            IWomenSoccerViewsFactory viewsFactory)
        {
            _goalGatesComponent = goalGatesComponent;
            _viewsFactory = viewsFactory;
            _reboundTargets = womenSoccerConfig.ReboundTargets;
        }

        public void ApplyBoostState(bool isBoostActive)
        {
            _goalGatesComponent.ShowBoostState(isBoostActive);
        }

        public WomenSoccerAimingResultModel SelectAim(float aimProgress)
        {
            var selectedPoints = GetGoalGatesPoints(aimProgress);
            var targetNumber = GetTargetNumber(selectedPoints);
            return new WomenSoccerAimingResultModel(selectedPoints, targetNumber);
        }

        public float GetActualAimProgress(int selectedPoints, int selectedTargetNumber, int actualTargetNumber)
        {
            return selectedTargetNumber == actualTargetNumber
                ? GetAimProgress(selectedPoints)
                : GetAimProgress(GetGoalGatesPointsForMissProbability(selectedTargetNumber, actualTargetNumber));            
        }

        public AbstractNode GetBallFlyTarget(float aimProgress)
        {
            _goalGatesComponent.SetTargetPointerPosition(aimProgress);
            return _goalGatesComponent.TargetNode;
        }

        public AbstractNode GetBallReboundTarget(float aimProgress)
        {
            // Uses the first rebound entry whose threshold reaches the progress; entries must be
            // ascending and cover the highest progress, or First throws.
            var targetIndex = _reboundTargets.First(x => aimProgress <= x.AimProgress).TargetIndex;
            return _goalGatesComponent.GetBallReboundTarget(targetIndex);
        }

        public async Task PlayBallReboundAnimationAsync(int animationDelayMs, CancellationToken token)
        {
            await MonosyneTimer.WaitSafeAsync(animationDelayMs, _goalGatesComponent.FramePulse, token);
            if (token.IsCancellationRequested)
            {
                return;
            }

            _goalGatesComponent.SetBallReboundState();
        }

        public Vector2D GetTargetValueStartFlyPosition(int targetNumber)
        {
            // Throws if the number was not among the targets passed to InitTargets.
            return _targetValueTextViewsMap[targetNumber].StartFlyValueWorldPosition;
        }

        public void InitTargets(IReadOnlyList<WomenSoccerTargetModel> targets, int tierNumber, bool useBoostValues)
        {
            // Sorting comes before any pool is built, since CreateViewPools sizes the pools by
            // _targets.Count.
            _targets = targets.OrderBy(x => x.Number).ToArray(targets.Count);
            _goalGatesSizeInPoints = targets.Sum(x => x.Size);

            // Views are made per tier, so a new tier or the first call deletes old views and pools
            // and builds new ones. Otherwise the current views go back to the existing pools.
            if (tierNumber != _tierNumber || _separatorViewsPool == null)
            {
                _tierNumber = tierNumber;
                CreateViewPools();
            }
            else
            {
                ClearViewPools();
            }
                     
            // One separator sits between each pair of neighbouring targets, giving Count - 1; an
            // empty target list makes Range throw.
            _separatorViews = Enumerable.Range(0, _targets.Count - 1)
              .Select(x => _separatorViewsPool.TakeOne())
              .ToList(_targets.Count - 1);

            // Keyed by target number; a duplicate number makes Add throw.
            _targetValueTextViewsMap = new Dictionary<int, IWomenSoccerGoalGatesTargetValueView>(targets.Count);
            foreach (var target in targets)
            {
                _targetValueTextViewsMap.Add(target.Number, _targetValueTextViewsPool.TakeOne());
            }

            _goalGatesComponent.SetSeparatorViews(_separatorViews);
            _goalGatesComponent.SetValueTextViews(_targetValueTextViewsMap.Values.ToArray(_targetValueTextViewsMap.Count));

            SetTargetPositions();

            ShowTargetValues(useBoostValues);
        }

        public Task ShowGoalAnimationAsync(CancellationToken token)
        {
            return _goalGatesComponent.ShowGoalTextAsync(token);
        }

        public async Task ShowBoostTargetValuesAnimatedAsync(CancellationToken token)
        {
            foreach (var target in _targets)
            {
                _targetValueTextViewsMap[target.Number].SetValue(target.Value);
            }

            // All targets animate at once, and each sets its boost value when its own view
            // requests the change.
            await Task.WhenAll(_targets.Select(x => ShowTargetValueUpdateAnimationAsync(_targetValueTextViewsMap[x.Number], x, token)));
        }

        public async Task ShowTargetValueUpdateAnimationAsync(IWomenSoccerGoalGatesTargetValueView targetValueView, WomenSoccerTargetModel target, CancellationToken token)
        {
            // The wait is subscribed before SetValueUpdatingState, so the request is caught even
            // if the view raises it during that call.
            var waitValueChangeRequestTask = TaskUtils.FromEventSafe(e => targetValueView.ValueChangeRequested += e, e => targetValueView.ValueChangeRequested -= e, token);
            targetValueView.SetValueUpdatingState();
            await waitValueChangeRequestTask;
            targetValueView.SetValue(target.BoostValue);
        }

        public void Dispose()
        {
            DeleteViewPools();
        }

        /// <summary>
        /// First point of a target, using the number as a count over the sorted list. With sizes 4,
        /// 6 and 10 for targets 1 to 3, target 3 starts at 4 + 6 + 1 = 11; number 0 gives 0.
        /// </summary>
        private static int GetTargetStartPosition(int targetNumber, IReadOnlyList<WomenSoccerTargetModel> targets)
        {
            if (targetNumber == 0)
            {
                return 0;
            }
                       
            return targets.Take(targetNumber - 1).Sum(x => x.Size) + 1;           
        }

        /// <summary>
        /// Last point of a target: in the same example, target 1 ends at 4 and target 2 at 10.
        /// </summary>
        private static int GetTargetEndPosition(int targetNumber, IReadOnlyList<WomenSoccerTargetModel> targets)
        {
            if (targetNumber == 0)
            {
                return targets.First().Size;
            }
            
            return targets.Take(targetNumber).Sum(x => x.Size);
        }

        private void ClearViewPools()
        {          
            _separatorViews?.ForEach(_separatorViewsPool.Return);           
            _targetValueTextViewsMap?.Values.ForEach(_targetValueTextViewsPool.Return);
        }

        private void CreateViewPools()
        {
            DeleteViewPools();
            _separatorViewsPool = new ObjectPool<IWomenSoccerGoalGatesTargetSeparatorView>(() => _viewsFactory.CreateGoalGatesTargetSeparatorView(_tierNumber), _targets.Count);
            _targetValueTextViewsPool = new ObjectPool<IWomenSoccerGoalGatesTargetValueView>(() => _viewsFactory.CreateGoalGatesTargetValueView(_tierNumber), _targets.Count);
        }

        /// <summary>
        /// Nulling the pool fields makes the next InitTargets rebuild them.
        /// </summary>
        private void DeleteViewPools()
        {           
            _separatorViews?.ForEach(x => x.RemoveFromParent());
            _separatorViews = null;
            _separatorViewsPool?.Dispose();
            _separatorViewsPool = null;

            _targetValueTextViewsMap?.Values.ForEach(x => x.RemoveFromParent());
            _targetValueTextViewsMap = null;
            _targetValueTextViewsPool?.Dispose();
            _targetValueTextViewsPool = null;
        }

        /// <summary>
        /// Called only when the targets differ: a later target moves the aim to its first point, an
        /// earlier one to its last. With sizes 4, 6, 10, selecting target 2 and landing on 3 gives
        /// 11 points (progress 0.55). Landing on 1 gives 4 points (0.2).
        /// </summary>
        private int GetGoalGatesPointsForMissProbability(int selectedTargetNumber, int actualTargetNumber)
        {           
            return actualTargetNumber >= selectedTargetNumber
                ? GetTargetStartPosition(actualTargetNumber, _targets)   // go to the next target    
                : GetTargetEndPosition(actualTargetNumber, _targets);   // go to the prev target    
        }

        private float GetAimProgress(float goalGatesPoints)
        {
            return goalGatesPoints / _goalGatesSizeInPoints;
        }

        /// <summary>
        /// Returns the first target whose cumulative size reaches the points: with sizes 4, 6, 10,
        /// 6 points gives target 2. Points beyond the total fall back to the first target.
        /// </summary>
        private int GetTargetNumber(int points)
        {
            var totalSize = 0;
            foreach (var target in _targets)
            {
                totalSize += target.Size;
                if (points <= totalSize)
                {
                    return target.Number;
                }
            }

            return _targets.First().Number;           
        }

        private int GetGoalGatesPoints(float aimProgress)
        {
            // Convert.ToInt32 rounds halves to even, so 0.5 of a 5-point goal gives 2 points.
            return Convert.ToInt32(aimProgress * _goalGatesSizeInPoints);
        }

        /// <summary>
        /// Places each value view at the middle of its target and each separator at its end, except
        /// after the last. With sizes 4, 6, 10, values sit at 0.1, 0.35 and 0.75, and separators at
        /// 0.2 and 0.5. Size / 2 is integer division.
        /// </summary>
        private void SetTargetPositions()
        {
            var pointsSum = 0f;
            for (var i = 0; i < _targets.Count; i++)
            {
                var target = _targets[i];

                var targetProgress = GetAimProgress(pointsSum + target.Size / 2);
                _targetValueTextViewsMap[target.Number].SetProgress(targetProgress);
                if (i < _targets.Count - 1)
                {
                    var separatorProgress = GetAimProgress(pointsSum + target.Size);
                    _separatorViews[i].SetProgress(separatorProgress);
                }
                pointsSum += target.Size;
            }
        }

        private void ShowTargetValues(bool useBoostValues)
        {
            foreach (var target in _targets)
            {
                var value = !useBoostValues ? target.Value : target.BoostValue;
                _targetValueTextViewsMap[target.Number].SetValue(value);
            }
        }
    }
}
