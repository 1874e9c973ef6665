/*
 * Declares the contract for a horizontally scrolling strip of island views and a separate control
 * object for index-based positioning. Callers fill slots with SetIsland, move the strip by offset
 * or toward a node, and learn of changes through events for offset, viewport alignment and the end
 * of a scroll. Index-based moves go through the Control property's Try methods, which report
 * success as a bool instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.App.Facelift.World.Ambient.Views;
using BB.Assets;
using BB.Features.Views;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.World.Islands.Views
{
    /// <summary>
    /// Every member takes or returns an island index; the Try methods return false when they cannot
    /// act, and the out values are then not meant to be read.
    /// </summary>
    public interface IIslandsScrollControl
    {
        bool TryFocusOnIsland(int index);
        bool TrySetIslandOffset(int index, float offset);
        bool TryGetVisibleIslandOffset(out int index, out float offset);
        bool TryGetCityBoundsAlignment(int index, int cityIndex, out HorizontalAlignment alignment);
        int GetVisibleIslandIndex();
    }

    /// <summary>
    /// Scrolling state is exposed twice: as the ScrollOffset property, and as ScrollOffsetChanged
    /// for callers that need each change.
    /// </summary>
    public interface IIslandsScrollView : IContentView
    {
        event Action<HorizontalAlignment> ViewportAlignmentChanged;
        event Action<float> ScrollOffsetChanged;
        event Action ScrollFinishing;
        event Action ScrollFinished;

        /// <summary>
        /// Index-based positioning sits behind this separate interface, so code that only moves
        /// between islands can depend on it alone.
        /// </summary>
        IIslandsScrollControl Control { get; }
        IReadOnlyList<IIslandView> Islands { get; }
        ContainerNode BackgroundCanvas { get; }
        ContainerNode AnchorsCanvas { get; }
        HorizontalAlignment ViewportAlignment { get; }
        float ViewportWidth { get; }
        float ScrollOffset { get; set; }
        float WheelScrollSensitivity { get; set; }

        void SetIsland(IIslandView view, int index);
        bool IsIslandAligned(int index);
        void AlignIslands(int index);
        void CancelScrolling();
        /// <summary>
        /// The duration parameters here default to -1f when the caller leaves them out.
        /// </summary>
        void ScrollToOffset(float offset, float duration = -1f);
        void FocusOnNode(AbstractNode node, float duration = -1f);
        Task FocusOnNodeAsync(AbstractNode node, float duration = -1f);
        Task PlayAmbientAnimationAsync(int islandIndex, IAmbientAnimationView view, CancellationToken token);
        Task PlayEmbeddedAnimationAsync(int islandIndex, string animation, CancellationToken token);
    }
}
