/*
 * Album action bar: rules and magic wheel click events, a write-only new tag, timer visibility and
 * timer text, a frame pulse, and show and hide calls for the wheel and its indication.
 */
using System;
using Monosyne;

namespace BB.Features.Albums.Common.Layout.Common.Views
{
    public interface IActionBarView
    {
        event Action RulesClicked;

        event Action MagicWheelClicked;

        bool NewTagVisible { set; }

        bool TimerVisible { set; }

        string TimerText { set; }

        IFramePulse FramePulse { get; }

        void ShowMagicWheel();

        void HideMagicWheel();

        void ShowMagicWheelIndication();

        void HideMagicWheelIndication();
    }
}
