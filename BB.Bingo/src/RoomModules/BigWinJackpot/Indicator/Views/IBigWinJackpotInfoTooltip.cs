/*
 * Info tooltip for the big-win jackpot that adds a mode setter.
 */
using BB.Assets;
using BB.UI.Controls;

namespace BB.Bingo.RoomModules.BigWinJackpot.Indicator.Views
{
    interface IBigWinJackpotInfoTooltip : ITooltip
    {
        void SetMode(int mode);
    }
}
