/*
 * Tooltip behaviour that starts a show countdown, sets the hidden state, takes a frame pulse and
 * raises a hide request.
 */
using Monosyne;
using System;

namespace BB.Features.Piggy.Common.Views.TopPanel
{
    public interface IPiggyStatusTooltipBehaviour
    {
        event Action HideTooltipRequested;

        void StartShowCountdown();
        void SetHidden();
        void SetFramePulse(IFramePulse framePulse);
    }
}
