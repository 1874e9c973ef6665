/*
 * Outer wheel contract that extends IWheelView. It adds a spin button event and button states,
 * slots for the inner wheel and elite banner views, and calls to lock or unlock the elite wheel.
 */
using System;
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.DailyWheel.Communication.Models;

namespace BB.Features.BlitzyFortune.Modules.DailyWheel.Views {
    internal interface IOuterWheelView : IWheelView {
        event Action SpinButtonClicked;

        void SetInnerWheel(IContentView innerWheel);
        void SetEliteBanner(IContentView eliteBanner);
        void SetSpinButtonActive();
        void SetSpinButtonInactive();
        void HideSpinButton();
        void UnlockEliteWheel();
        void LockEliteWheel();
    }
}
