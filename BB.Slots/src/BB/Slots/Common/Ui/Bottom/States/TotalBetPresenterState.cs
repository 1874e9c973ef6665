/*
 * Holds the look of the total bet display as a single gifted-spins flag, with value equality so
 * presenters can detect change.
 */
using System;

namespace BB.Slots.Common.Ui.Bottom.States
{
    public class TotalBetPresenterState : IEquatable<TotalBetPresenterState>
    {
        public TotalBetPresenterState(bool showGiftedSpins = false)
        {
            ShowGiftedSpins = showGiftedSpins;
        }

        public bool ShowGiftedSpins { get; set; }

        public bool Equals(TotalBetPresenterState other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Only ShowGiftedSpins decides equality; null gives false.
            return ShowGiftedSpins == other.ShowGiftedSpins;
        }
    }
}
