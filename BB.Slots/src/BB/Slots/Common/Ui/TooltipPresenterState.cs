/*
 * Holds whether a tooltip is shown. Two states are equal when their flags match, a null other is
 * unequal, and the same instance is equal; the flag defaults to false.
 */
using System;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui
{
        public class TooltipPresenterState : IEquatable<TooltipPresenterState>
        {
            public TooltipPresenterState(bool isVisible = false)
            {
                IsVisible = isVisible;
            }

            public bool IsVisible { get; set; }

            public bool Equals(TooltipPresenterState other)
            {
                if (other == null)
                {
                    return false;
                }

                if (ReferenceEquals(this, other))
                {
                    return true;
                }

                return IsVisible == other.IsVisible;
            }
        }
    }
