/*
 * Reel layout and timing: slot and symbol sizes, offset, frame rate, and reel and line counts,
 * plus start and stop easing functions for each reel.
 */
using Monosyne;
using System;

namespace BB.Features.ReelsEngine
{
    public interface IReelsConfig
    {
        Vector2D SlotSize { get; }
        Vector2D SymbolSize { get; }
        Vector2D Offset { get; }
        float FPS { get; }
        int ReelCount { get; }
        int LineCount { get; }

        Func<float, float, float, float> GetStartEasing(int reelIndex);
        Func<float, float, float, float> GetStopEasing(int reelIndex);
    }
}
