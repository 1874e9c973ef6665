/*
 * Holds whether a button is disabled and compares two states by that flag alone. A null other is
 * unequal, and the same instance is equal.
 */
using System;

namespace BB.Slots.Common.Ui
{
    public class ButtonPresenterState : IEquatable<ButtonPresenterState>
    {
        public ButtonPresenterState(bool isDisabled = false)
        {
            IsDisabled = isDisabled;
        }
        
        public bool IsDisabled { get; set; }

        public bool Equals(ButtonPresenterState other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return IsDisabled == other.IsDisabled;
        }
    }
}
