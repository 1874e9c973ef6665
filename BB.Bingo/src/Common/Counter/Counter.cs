/*
 * Shows a count of remaining rewards, such as "x3", on a view and counts down as rewards are
 * collected. It offers matching async and action-based paths. Both activate only for two or more
 * rewards and drop the first count right away. They change the view's text and move its state
 * through show, change and hide. _remainingRewards and IsActivated are shared between both paths.
 */
using System.Threading.Tasks;
using Monosyne.Actions;
using Monosyne.Actions.Interval;

namespace BB.Bingo.Common.Counter
{
    internal class Counter : ICounter
    {
        private readonly ICounterViewStrategy _counterView;
        private int _remainingRewards;

        public Counter(ICounterViewStrategy counterView)
        {
            _counterView = counterView;
        }

        public bool IsActivated { get; private set; }
        
        public async Task ActivateAsync(int rewardsCount)
        {
            // A single reward or none shows no counter. A call while already active is ignored.
            if (IsActivated || rewardsCount <= 1) return;
            _remainingRewards = rewardsCount;
            SetDisplayingCount(rewardsCount);
            
            await _counterView.ToStateAsync(CounterNodeState.Show);
            
            IsActivated = true;

            // The first reward counts at once. ActivateAsync(3) shows x3, then x2; two more
            // DecreaseAsync calls show x1, then hide and deactivate.
            await DecreaseAsync();
        }

        public async Task DecreaseAsync()
        {
            if (!IsActivated) return;
            
            _remainingRewards--;
            if (_remainingRewards > 0)
            {
                SetDisplayingCount(_remainingRewards);
                await _counterView.ToStateAsync(CounterNodeState.Change);
            }
            else if (_remainingRewards == 0)
            {
                await _counterView.ToStateAsync(CounterNodeState.Hide);
                IsActivated = false;
            }
        }

        /// <summary>
        /// The count and text change when the action is built. IsActivated only becomes true when
        /// the sequence runs its FuncAction.
        /// </summary>
        public AbstractAction ActivateAction(int rewardsCount)
        {
            if (IsActivated || rewardsCount <= 1)
            {
                return new EmptyIntervalAction(0f);
            }
            
            _remainingRewards = rewardsCount;
            SetDisplayingCount(rewardsCount);

            var seq = new Sequence(
                _counterView.ToStateAction(CounterNodeState.Show),
                new FuncAction(() => {IsActivated = true;}),
                DecreaseAction());
                    
            return seq;
        }

        public AbstractAction DecreaseAction()
        {
            if (!IsActivated)
            {
                return new EmptyIntervalAction(0f);
            }

            // The count is decremented when this action is built, not when it runs.
            _remainingRewards--;
            if (_remainingRewards > 0)
            {
                // Copies the count so the text this action shows is fixed at build time,
                // unaffected by later builds.
                var count = _remainingRewards;
                var funcA = new FuncAction(() => SetDisplayingCount(count));
                var actA = _counterView.ToStateAction(CounterNodeState.Change);
                return new Sequence(funcA, actA);
            }
            
            if (_remainingRewards == 0)
            {
                // IsActivated is cleared at build time, before the hide animation plays.
                IsActivated = false;
                return _counterView.ToStateAction(CounterNodeState.Hide);
            }

            return new EmptyIntervalAction(0f);
        }
        
        private void SetDisplayingCount(int count)
        {
            // Text goes into the child node with id "counter_txt" in the form "x" plus the number.
            _counterView.ChangeText($"x{count}", "counter_txt");
        }
    }
}
