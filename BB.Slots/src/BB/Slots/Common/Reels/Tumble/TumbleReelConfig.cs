/*
 * Reel config for tumbling reels: no additional lines, a line count derived from slot and symbol
 * height, and a stop easing that waits before moving.
 */
using System;
using BB.Features.ReelsEngine;
using Monosyne.Utils.Tweeners;

namespace BB.Slots.Common.Reels.Tumble
{
    public class TumbleReelConfig : BB.Features.ReelsEngine.InternalReelsConfig
    {
        private readonly int _lineCount;

        public override int LineCount => _lineCount;
        public override int AdditionalLines => 0;

        public TumbleReelConfig(IReelsConfig config) : base(config, 0)
        {
            // Rounds up so a partial row counts as a line: 500 / 120 ≈ 4.17 gives 5.
            _lineCount = (int)Math.Ceiling(config.SlotSize.Y / config.SymbolSize.Y);
        }

        public override Func<float, float, float, float> GetStopEasing(int reelIndex)
        {
            // The first half of the time holds the start value; the second half maps 0.5..1 onto
            // 0..1 (0.75 gives 0.5) and applies Back ease-in-out.
            return (time, start, dx) => time < 0.5f ? start : Back.EaseInOut((time - 0.5f) * 2, start, dx);
        }
    }
}
