/*
 * Plays a list of units in turn with overlap: the next unit is started once the current one has
 * played, and then the current one finishes while the next one plays. For units A, B, C the order
 * is A start, A play, B start, A finish alongside B play, C start, B finish alongside C play. C's
 * finish is left to OnFinishAsync.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Flows.Units
{
    public class OverlapContainerLifecycleUnit : LifecycleUnitBase
    {
        private readonly IReadOnlyList<ILifecycleUnit> _units;
        private ILifecycleUnit _current;
        private ILifecycleUnit _previous;
        
        public OverlapContainerLifecycleUnit(IReadOnlyList<ILifecycleUnit> units)
        {
            _units = units;
        }

        protected override Task OnStartAsync(CancellationToken token)
        {
            // First throws on an empty list, so at least one unit is required.
            _current = _units.First();
            
            return _current.StartAsync(token);
        }

        protected override async Task OnPlayAsync(CancellationToken token)
        {
            await _current.PlayAsync(token);

            if (token.IsCancellationRequested)
            {
                return;
            }
            
            for (var i = 1; i < _units.Count; i++)
            {
                var previous = _current;
                // Kept in a field so that, if cancellation stops the loop right after the new unit
                // starts, OnFinishAsync still finishes the old one.
                _previous = previous;
                _current = _units[i];
                
                await _current.StartAsync(token);
                
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // Cleared before the old unit's finish begins, so OnFinishAsync cannot finish it a
                // second time.
                _previous = null;
                await Task.WhenAll(
                    previous.FinishAsync(token),
                    _current.PlayAsync(token)
                    );

                if (token.IsCancellationRequested)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// The last unit is finished here, along with a previous unit whose overlap was cut short
        /// before its finish began; other units are finished inside the play loop.
        /// Null means start never ran or finish already ran.
        /// </summary>
        protected override async Task OnFinishAsync(CancellationToken token)
        {
            if (_previous != null)
            {
                await _previous.FinishAsync(token);
                _previous = null;
            }

            if (_current != null)
            {
                await _current.FinishAsync(token);
                _current = null;
            }
        }
    }
}
