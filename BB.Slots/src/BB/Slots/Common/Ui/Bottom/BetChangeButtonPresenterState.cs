/*
 * Holds the look of a bet increase or decrease button: the inherited disabled flag plus a flag for
 * a bet at its limit, compared by value.
 */
using System;

namespace BB.Slots.Common.Ui.Bottom
{
    public class BetChangeButtonPresenterState : ButtonPresenterState, IEquatable<BetChangeButtonPresenterState>
    {
        public BetChangeButtonPresenterState(bool isBetLimited = false, bool isDisabled = false) : base(isDisabled)
        {
            IsBetLimited = isBetLimited;
        }

        /// <summary>
        /// BetChange button is disabled if the bet is max or min
        /// </summary>
        public bool IsBetLimited { get; set; }

        public bool Equals(BetChangeButtonPresenterState other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Both flags must match, so a limited but enabled state differs from a disabled,
            // unlimited one, even though both render as disabled.
            return IsDisabled == other.IsDisabled &&
                   IsBetLimited == other.IsBetLimited;
        }
    }
}
