/*
 * Holds the look of the bottom panel as a single flag for showing bonus spins, with value equality
 * over that flag.
 */
using System;

namespace BB.Slots.Common.Ui.Bottom.States
{
    public class BottomPanelPresenterState : IEquatable<BottomPanelPresenterState>
    {
        public BottomPanelPresenterState(bool showBonusSpins = false)
        {
            ShowBonusSpins = showBonusSpins;
        }

        public bool ShowBonusSpins { get; set; }

        public bool Equals(BottomPanelPresenterState other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The single flag decides equality, so two new instances made with the default are
            // equal.
            return ShowBonusSpins == other.ShowBonusSpins;
        }
    }
}
