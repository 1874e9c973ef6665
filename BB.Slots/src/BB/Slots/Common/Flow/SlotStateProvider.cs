/*
 * Holds spin state shared across systems: the bonus and gifted spin modes and the current
 * SpinStartSource. The constructor wires each mode's SpinUsed and SpinsAdded callbacks to the
 * matching MachineEventsAggregator events, so counter changes reach listeners without them knowing
 * the modes. SpinStartSource changes only through TrySetSpinStartSource, which accepts or ignores
 * a new value depending on the current one.
 */
using System;
using BB.Slots.Common.Data;

namespace BB.Slots.Common.Flow
{
    /// <summary>
    /// Contains info available to access by any system
    /// </summary>
    internal class SlotStateProvider : ISlotStateProvider
    {
        public IBonusSpinMode BonusSpins { get; }
        public ISpinMode GiftedSpins { get; }
        public SpinStartSource SpinStartSource { get; private set; }
        
        private bool _isAutospins;

        public SlotStateProvider(MachineEventsAggregator aggregator)
        {
            // The lambdas capture the aggregator, so every later spin-mode change raises its event
            // for as long as this provider lives.
            BonusSpins = new BonusSpinMode();
            BonusSpins.SpinUsed += s => aggregator.BonusSpinUsed.Raise(s);
            BonusSpins.SpinsAdded += s => aggregator.BonusSpinsAdded.Raise(s);
            GiftedSpins = new SpinMode();
            GiftedSpins.SpinUsed += s => aggregator.GiftedSpinUsed.Raise(s);
            GiftedSpins.SpinsAdded += s => aggregator.GiftedSpinAdded.Raise(s);
        }

        /// <summary>
        /// Setting the flag also proposes a start source: Auto when enabled, otherwise Response
        /// while bonus spins are active, else Manual. The proposal can be refused; for example,
        /// with the source at Auto, disabling autospins during active bonus spins proposes
        /// Response, which Auto does not accept, so the source stays Auto.
        /// </summary>
        public bool IsAutospins
        {
            get => _isAutospins;
            set
            {
                _isAutospins = value;

                var source = _isAutospins
                    ? SpinStartSource.Auto
                    : BonusSpins.IsActive
                        ? SpinStartSource.Response
                        : SpinStartSource.Manual;
                
                TrySetSpinStartSource(source);
            }
        }

        /// <summary>
        /// Changes only the flag, skipping the start-source proposal the IsAutospins setter makes.
        /// </summary>
        public void SetAutospinsSilent(bool isEnabled)
        {
            _isAutospins = isEnabled;
        }

        /// <summary>
        /// Applies a small transition table. Undefined is never stored. From Manual or Undefined
        /// any value is taken; from Auto only Manual or OneTime; from OneTime only Manual, Response
        /// or Auto; from Response only Auto or Manual. A refused value is dropped silently, and a
        /// current value outside these cases throws ArgumentOutOfRangeException.
        /// </summary>
        public void TrySetSpinStartSource(SpinStartSource newSource)
        {
            if(newSource == SpinStartSource.Undefined) return;

            switch (SpinStartSource)
            {
                case SpinStartSource.Manual:
                case SpinStartSource.Undefined:
                    SpinStartSource = newSource;
                    break;
                case SpinStartSource.Auto:
                    if (newSource == SpinStartSource.Manual || 
                        newSource == SpinStartSource.OneTime)
                    {
                        SpinStartSource = newSource;
                    }
                    break;
                case SpinStartSource.OneTime:
                    if (newSource == SpinStartSource.Manual || 
                        newSource == SpinStartSource.Response ||
                        newSource == SpinStartSource.Auto)
                    {
                        SpinStartSource = newSource;
                    }
                    break;
                case SpinStartSource.Response:
                    if (newSource == SpinStartSource.Auto ||
                        newSource == SpinStartSource.Manual)
                    {
                        SpinStartSource = newSource;
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
