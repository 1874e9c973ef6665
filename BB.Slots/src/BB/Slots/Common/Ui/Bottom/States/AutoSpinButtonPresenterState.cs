/*
 * Holds the look of the auto-spin button: the disabled flag and the spin/stop mode, both inherited
 * from the shared spin button base, compared by value.
 */
using System;

namespace BB.Slots.Common.Ui.Bottom.States
{
    public class AutoSpinButtonPresenterState : SpinButtonPresenterStateBase, IEquatable<AutoSpinButtonPresenterState>
    {
        public AutoSpinButtonPresenterState(
            bool isDisabled = false,
            SpinStopButtonInternalState internalState = SpinStopButtonInternalState.Spin) : base(isDisabled,
            internalState)
        {
        }

        public bool Equals(AutoSpinButtonPresenterState other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Equal only when both the disabled flag and the spin/stop mode match; null gives
            // false.
            return IsDisabled == other.IsDisabled && InternalState == other.InternalState;
        }
    }
}
