/*
 * Immutable close-button settings for a feature popup: the button's delay, whether a countdown is
 * shown, and whether the popup is modal.
 */
using System;

namespace BB.Features.FeaturedSystem.Features.Model
{
    public class FeaturePopupCloseButtonModel 
    {
        public readonly TimeSpan CloseButtonDelay;
        public readonly bool ShowCloseTimer;
        public readonly bool IsModal;
        
        public FeaturePopupCloseButtonModel(TimeSpan closeButtonDelay, bool showCloseTimer, bool isModal)
        {
            CloseButtonDelay = closeButtonDelay;
            ShowCloseTimer = showCloseTimer;
            IsModal = isModal;
        }
    }
}
