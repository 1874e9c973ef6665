/*
 * Holds the look of the main spin/stop button, adding a gifted-spins flag to the base's disabled
 * flag and spin/stop mode. BottomUiStateBuilder clears the flag on the last gifted spin.
 */
using System;

namespace BB.Slots.Common.Ui.Bottom.States
{
    public class SpinStopButtonPresenterState : SpinButtonPresenterStateBase, IEquatable<SpinStopButtonPresenterState>
    {
        public SpinStopButtonPresenterState(
            bool isDisabled = false,
            bool showGiftedSpins = false,
            SpinStopButtonInternalState internalState =
                SpinStopButtonInternalState.Spin) : base(isDisabled, internalState)
        {
            ShowGiftedSpins = showGiftedSpins;
        }

        public bool ShowGiftedSpins { get; set; }

        public bool Equals(SpinStopButtonPresenterState other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // All three fields must match. Which Equals runs depends on the argument's static
            // type, because the base class also declares Equals for its own type.
            return ShowGiftedSpins == other.ShowGiftedSpins &&
                   IsDisabled == other.IsDisabled && InternalState == other.InternalState;
        }
    }
}
