/*
 * Holds the info panel's visibility, eligibility, description text, custom state name and internal
 * state, all settable after construction. BottomUiState creates one hidden with empty strings, and
 * its Clone copies each of the five values into a new instance.
 */
using System;

namespace BB.Slots.Common.Ui.Bottom.States
{
    /// <summary>
    /// Info panel state; the description and custom state name are compared as text.
    /// </summary>
    public class InfoPanelState : IEquatable<InfoPanelState>
    {
        /// <summary>
        /// The string parameters are stored without a null check, so Description or CustomStateName
        /// can be null if a caller passes null.
        /// </summary>
        public InfoPanelState(bool isVisible = false, bool isEligible = false, string description = "",
            string customStateName = "", InfoPanelInternalState internalState = InfoPanelInternalState.Undefined)
        {
            IsVisible = isVisible;
            IsEligible = isEligible;
            Description = description;
            CustomStateName = customStateName;
            InternalState = internalState;
        }

        public bool IsVisible { get; set; }

        public bool IsEligible { get; set; }

        public string Description { get; set; }

        public string CustomStateName { get; set; }

        public InfoPanelInternalState InternalState { get; set; }

        /// <summary>
        /// All five fields must match, with strings compared by value.
        /// </summary>
        public bool Equals(InfoPanelState other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // String == compares content, so two separately built equal texts match, and two null
            // descriptions also count as equal.
            return IsVisible == other.IsVisible && IsEligible == other.IsEligible && Description == other.Description &&
                   CustomStateName == other.CustomStateName && InternalState == other.InternalState;
        }
    }
}
