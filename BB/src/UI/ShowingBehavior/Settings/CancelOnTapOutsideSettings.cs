/*
 * Holds the dismiss delegate given to the tap-outside node; a null delegate throws
 * ArgumentNullException.
 */
using System;

namespace BB.UI.ShowingBehavior.Settings
{
    public class CancelOnTapOutsideSettings
    {
        public readonly Action DismissAction;

        public CancelOnTapOutsideSettings(Action dismissAction)
        {
            if (dismissAction == null) throw new ArgumentNullException(nameof(dismissAction));
            DismissAction = dismissAction;
        }
    }
}
