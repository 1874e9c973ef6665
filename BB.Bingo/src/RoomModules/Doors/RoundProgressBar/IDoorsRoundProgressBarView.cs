/*
 * Round progress bar set at once with a maximum or animated to a value, with a world target
 * position and target, complete and show animations.
 */
using System.Threading.Tasks;
using BB.Assets;
using Monosyne;

namespace BB.Bingo.RoomModules.Doors.RoundProgressBar
{
    public interface IDoorsRoundProgressBarView : IContentView
    {
        void SetProgressStatic(int value, int maxValue);

        /// <summary>
        /// Takes no maximum, unlike SetProgressStatic.
        /// </summary>
        Task SetProgressAnimatedAsync(int value);
        
        Vector2D ProgressTargetWorldPosition { get; }

        void PlayTargetAnimation();
        void PlayCompleteAnimation();
        void ShowAnimation();
    }
}
