/*
 * Declares the scrollable map. Its sections come from a factory with an initial capacity. Progress
 * is set up with a value, a maximum and points per section. The map scrolls to a progress value at
 * a speed given in milliseconds per point, can be cancelled, and raises ScrollEvent.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.CatchAndFire.ScrollableMap.Views;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.CatchAndFire.ScrollableMap
{
    internal interface ICatchAndFireScrollableMapComponent
    {
        event Action<float> ScrollEvent;
        
        float Progress { get; }

        float SectionPoints { get; }
        float MaxProgress { get; }

        void SetSectionFactory(
            Func<ICatchAndFireScrollableMapSectionView> factory,
            int sectionsInitialCapacity);

        void SetScrollBar(AbstractScrollBarNode scrollBar);
        
        /// <summary>
        /// Manual scrolling stays off unless isManualScrollEnabled is passed as true.
        /// </summary>
        void SetupProgress(
            float value,
            float max,
            float perSectionPoints,
            bool isManualScrollEnabled = false);

        Task ScrollToProgressAsync(
            float progress, 
            int speedPerPointMs,
            CancellationToken token);

        /// <summary>
        /// Children are placed at a position on the same progress scale that SetupProgress defines.
        /// </summary>
        void AddChildToProgress(IContentView view, float position);
    }
}
