/*
 * Declares the pre-round Bff widget. It raises Clicked, moves to the next or previous fly item by
 * mode index, and lays out modes up to a maximum index.
 */
using System;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.CatchAndFire.PreRound.Views
{
    internal interface ICatchAndFirePreRoundBffWidgetView : IContentView, IDisposableOwner
    {
        event Action Clicked;

        void ShowNextFlyItem(int modeIndex);
        void ShowPreviousFlyItem(int modeIndex);
        void SetModesLayout(int modeMaxIndex);
    }
}
