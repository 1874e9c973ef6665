/*
 * A content view for wheel fireworks whose one addition is Play.
 */
using BB.Assets;

namespace BB.Bingo.RoomModules.BigWin.JackpotWheel.Views
{
    interface IJackpotWheelFireworksView : IContentView
    {
        void Play();
    }
}
