/*
 * Arrow button with a click event and a visibility toggle.
 */
using System;

namespace BB.Features.Pvp.Rules
{
    internal interface IPvpArrowButtonComponent
    {
        event Action Clicked;

        void SetVisibility(bool isVisible);
    }
}
