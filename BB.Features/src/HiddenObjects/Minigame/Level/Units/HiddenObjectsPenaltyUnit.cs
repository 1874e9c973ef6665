/*
 * Tracks miss-clicks and charges a time penalty once enough of them fall inside a sliding time
 * window. ProcessMissClickAsync stamps the click with Time.Now, and HandleMissClick prunes and
 * counts recent misses against the current PenaltyModel. The click, with its penalty or null, is
 * then recorded in the level context, PenaltyCharged subscribers receive the seconds, and the
 * animator plays the matching animation. Penalty models come from a queue: each charged penalty
 * moves on to the next model, and the last model stays in force once the queue is empty.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.HiddenObjects.Common.Models;
using BB.Features.HiddenObjects.Minigame.Level.Common;
using BB.Features.HiddenObjects.Minigame.Level.Common.Animations;
using Monosyne;

namespace BB.Features.HiddenObjects.Minigame.Level.Units
{
    internal class HiddenObjectsPenaltyUnit : IHiddenObjectsPenaltyUnit
    {
        public event Action<int> PenaltyCharged = _ => { };

        private readonly int _themeId;
        private readonly IHiddenObjectsLevelContext _levelContext;
        private readonly IHiddenObjectsLevelAnimator _animator;

        /// <summary>
        /// Models still waiting to become current, consumed in the order they were passed in.
        /// </summary>
        private readonly Queue<PenaltyModel> _penaltiesQueue;
        /// <summary>
        /// Times of recent misses that still count toward the current model's ErrorCount.
        /// </summary>
        private readonly List<DateTime> _clicksList;

        private PenaltyModel _currentPenalty;

        public HiddenObjectsPenaltyUnit(int themeId, PenaltyModel[] penalties, IHiddenObjectsLevelContext levelContext, IHiddenObjectsLevelAnimator animator)
        {
            _themeId = themeId;
            _levelContext = levelContext;
            _animator = animator;

            _penaltiesQueue = new Queue<PenaltyModel>(penalties);
            // The first model becomes current at once, so penalties must not be empty, because
            // Queue.Dequeue throws InvalidOperationException on an empty queue.
            _currentPenalty = _penaltiesQueue.Dequeue();

            _clicksList = new List<DateTime>();
        }

        public Task ProcessMissClickAsync(Vector2D touchPosition, CancellationToken token)
        {
            var userClickTime = Time.Now;
            var penalty = HandleMissClick(userClickTime);
            
            // Every miss is recorded, including misses that charged nothing, where penalty is
            // null.
            _levelContext.AddUserClick(ClickModel.CreateMissClickModel(userClickTime, penalty));

            if (penalty.HasValue)
            {
                PenaltyCharged.Invoke(penalty.Value);
            }
            
            return _animator.ShowPenaltyAnimationAsync(_levelContext.PopupView, _themeId, touchPosition, penalty, token);
        }

        private int? HandleMissClick(DateTime clickTime)
        {
            int? penalty = null;

            // With ErrorsSeconds 5 and ErrorCount 3, misses at 0s, 2s and 4s charge a penalty on
            // the third miss. Misses at 0s and 6s do not, because 0+5 < 6 drops the first one. A
            // miss exactly ErrorsSeconds old is kept, because the comparison is strict.
            _clicksList.RemoveAll(t => t.AddSeconds(_currentPenalty.ErrorsSeconds) < clickTime);
            _clicksList.Add(clickTime);

            // Clearing the list means the next penalty needs a fresh run of misses, counted
            // against the model that has just become current.
            if (_clicksList.Count == _currentPenalty.ErrorCount)
            {
                _clicksList.Clear();
                penalty = _currentPenalty.PenaltySeconds;

                // When no models remain, the current one is reused for every later penalty.
                if (_penaltiesQueue.Count > 0)
                {
                    _currentPenalty = _penaltiesQueue.Dequeue();
                }
            }
            
            return penalty;
        }
    }
}
