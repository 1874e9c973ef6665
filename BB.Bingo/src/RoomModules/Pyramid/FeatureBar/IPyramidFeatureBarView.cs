/*
 * The Pyramid feature bar: progress is set at once against a maximum or animated to a value, and
 * separate target and completion animations can be played.
 */
using BB.Assets;

using ContentSystem.Scenes;

using Monosyne;

using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Pyramid.FeatureBar
{
    public interface IPyramidFeatureBarView : IContentView, IDisposableOwner
    {
        Vector2D ProgressTargetWorldPosition { get; }

        void SetProgressStatic(int value, int maxValue);
        /// <summary>
        /// Takes no maximum, unlike SetProgressStatic.
        /// </summary>
        Task SetProgressAnimatedAsync(int value);

        void PlayTargetAnimation();
        void PlayCompleteAnimation();
    }
}
