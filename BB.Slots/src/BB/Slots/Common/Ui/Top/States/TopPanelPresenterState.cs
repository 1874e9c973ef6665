/*
 * Holds whether the top panel is visible and whether bonus spins show, both false by default. It
 * equals another state only when both flags match, and is unequal to null.
 */
using System;

namespace BB.Slots.Common.Ui.Top.States
{
    public class TopPanelPresenterState : IEquatable<TopPanelPresenterState>
    {
        public TopPanelPresenterState(bool isVisible = false, bool showBonusSpins = false)
        {
            IsVisible = isVisible;
            ShowBonusSpins = showBonusSpins;
        }

        public bool ShowBonusSpins { get; set; }
        public bool IsVisible { get; set; }

        public bool Equals(TopPanelPresenterState other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return ShowBonusSpins == other.ShowBonusSpins && IsVisible == other.IsVisible;
        }
    }
}
