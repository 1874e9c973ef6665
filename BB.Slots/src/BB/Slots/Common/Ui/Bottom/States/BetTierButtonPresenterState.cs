/*
 * Holds the look of the bet tier button, adding a gifted-spins flag to the inherited disabled
 * flag; presenters compare states with Equals to detect change.
 */
using System;

namespace BB.Slots.Common.Ui.Bottom.States
{
    public class BetTierButtonPresenterState : ButtonPresenterState, IEquatable<BetTierButtonPresenterState>
    {
        public BetTierButtonPresenterState(bool isDisabled = false, bool showGiftedSpins = false) :
            base(isDisabled)
        {
            ShowGiftedSpins = showGiftedSpins;
        }

        public bool ShowGiftedSpins { get; set; }

        public bool Equals(BetTierButtonPresenterState other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // ShowGiftedSpins and IsDisabled must both match; null gives false and the same
            // instance gives true.
            return ShowGiftedSpins == other.ShowGiftedSpins &&
                   IsDisabled == other.IsDisabled;
        }
    }
}
