/*
 * Shared look of spin-type buttons: the inherited disabled flag plus whether the button acts as
 * spin or stop, with value equality over both. The auto-spin and spin/stop states derive from it.
 */
using System;

namespace BB.Slots.Common.Ui.Bottom.States
{
    public class SpinButtonPresenterStateBase : ButtonPresenterState, IEquatable<SpinButtonPresenterStateBase>
    {
        public SpinButtonPresenterStateBase(bool isDisabled = false,
            SpinStopButtonInternalState internalState = SpinStopButtonInternalState.Spin) : base(isDisabled)
        {
            InternalState = internalState;
        }

        public SpinStopButtonInternalState InternalState { get; set; }

        public bool Equals(SpinButtonPresenterStateBase other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Compares only the mode and the disabled flag; subclasses that add fields declare
            // their own Equals.
            return InternalState == other.InternalState &&
                   IsDisabled == other.IsDisabled;
        }
    }
}
