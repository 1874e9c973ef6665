/*
 * Describes a tips carousel view that raises next, previous and TipShowed events. It shows a
 * starting tip, steps to a given next or previous tip, hides, and shows a default.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System;

namespace BB.Bingo.RoomModules.WaitRackTips.Views
{
    internal interface IWaitRackTipsView : IContentView, IDisposableOwner
    {
        event Action NextButtonClicked;

        event Action PreviousButtonClicked;

        event Action TipShowed;

        void ShowTips(IWaitRackTip startingTip);

        void HideTips();

        void ShowNextTip(IWaitRackTip tipToShow);

        void ShowPreviousTip(IWaitRackTip tipToShow);

        void ShowDefault();
    }
}
