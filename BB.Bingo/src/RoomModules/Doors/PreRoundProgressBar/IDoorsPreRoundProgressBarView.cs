/*
 * Pre-round progress bar set from a current value and its maximum.
 */
using BB.Assets;

namespace BB.Bingo.RoomModules.Doors.PreRoundProgressBar
{
    public interface IDoorsPreRoundProgressBarView : IContentView
    {
        void SetProgress(int value, int maxValue);
    }
}
