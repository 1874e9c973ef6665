/*
 * Jackpot wheel view. It exposes its wedges keyed by int, the jackpot reels, the circle node and a
 * frame pulse. It has calls for the zeppelin, start, stop-button, wedge highlight, win and jackpot
 * win animations. StopButtonClicked reports the stop press, and ClickStop and HideStopButton act
 * on that button.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.BigWin.JackpotWheel.Views
{
    interface IJackpotWheelView : IContentView
    {
        event Action StopButtonClicked;

        IReadOnlyDictionary<int, IJackpotWedgeComponent> Wedges { get; }
        IJackpotWheelReelsComponent JackpotReels { get; }
        AbstractNode Circle { get; }
        IFramePulse FramePulse { get; }

        void ShowZeppelin();
        void ShowStartAnimations();
        void ShowStopButtonAnimation(int progressBarDuration);
        void HideStopButton();
        void ClickStop();
        void HighlightWedge(int wedgeIndex);
        void ShowWinAnimation();
        void ShowJackpotWinAnimation();
    }
}
