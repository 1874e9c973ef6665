/*
 * Scrolling background built from sections that a supplied factory produces; it is set up with
 * progress against a maximum and points per section, and scrolls to a progress value at a
 * per-point speed in milliseconds.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal interface IObstacleTrailScrollableBackgroundComponent
    {
        void SetSectionFactory(Func<IObstacleTrailBackgroundView> factory, int sectionsInitialCapacity);
        void SetupProgress(float value, float max, float perSectionPoints);
        Task ScrollToProgressAsync(float progress, float speedPerPointMs, CancellationToken token);
    }
}
