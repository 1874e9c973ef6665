/*
 * Scrollable map made of sections. It reports top and bottom edges through paired events, offers
 * scrolling by offset, position or section, and lets scrolling be blocked at one side.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.App.Map.Views
{
    public interface IMapView : IContentView
    {
        /// <summary>
        /// Each edge has a Reached and a Left event, so a listener can track entering and leaving
        /// without polling AtTop or AtBottom.
        /// </summary>
        event Action TopReached;
        event Action TopLeft;

        event Action BottomReached;
        event Action BottomLeft;

        event Action<IntRange> SectionsVisibilityChanged;

        bool AtTop { get; }
        bool AtBottom { get; }

        IntRange CurrentVisibleRange { get; }

        ContainerNode SectionsContentContainer { get; }

        float SectionHeight { get; }
        float CurrentPosition { get; set; }
        float CurrentOffset { get; set; }

        void AddSection(int index, IContentView sectionView, bool deriveDrawOrder = false);
        void AddSectionWithOverlay(int index, IMapSectionView sectionView, bool deriveDrawOrder = false);
        void RemoveSection(int index, IMapSectionView sectionView);

        void ResetDrawOrder(int index);

        /// <summary>
        /// Each scroll method takes an optional cancellation token; the overloads without duration
        /// leave the duration to the view.
        /// </summary>
        Task ScrollToOffsetAsync(float offset, float duration, CancellationToken token = default);
        Task ScrollToOffsetAsync(float offset, CancellationToken token = default);

        Task ScrollToPositionAsync(float position, float duration, CancellationToken token = default);
        Task ScrollToPositionAsync(float position, CancellationToken token = default);

        Task ScrollToSectionAsync(int index, CancellationToken token = default);

        Task ScrollAsync(float offset, CancellationToken token = default);

        void GoToSection(int index);

        void ScrollUp();
        void ScrollDown();
        void CancelScroll();
        /// <summary>
        /// BlockScrolling takes a section index and a side, while UnblockScrolling names only the
        /// side.
        /// </summary>
        void BlockScrolling(int index, ScrollBlockPosition blockPosition);
        void UnblockScrolling(ScrollBlockPosition blockPosition);

        void CreateContainers(int containersCount);
    }

    /// <summary>
    /// Top is implicitly 0 and Bottom 1.
    /// </summary>
    public enum ScrollBlockPosition
    {
        Top,
        Bottom
    }
}
