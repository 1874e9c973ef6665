/*
 * Wraps another reel config and derives a taller internal layout from it. Its line count covers
 * the slot height plus one, plus rows for the vertical offset and any requested extra rows. The
 * slot height is recomputed from that count, and other values pass straight through to the wrapped
 * config.
 */
using System;
using Monosyne;

namespace BB.Features.ReelsEngine
{
    public class InternalReelsConfig : IReelsConfig
    {
        private readonly Vector2D _slotSize;
        private readonly int _lineCount;
        private readonly int _additionalLines;
        
        protected readonly IReelsConfig _config;
        
        public InternalReelsConfig(IReelsConfig config, int extraRowsCount = 0)
        {
            _config = config;
            
            // Convert.ToInt32 rounds to nearest with ties to even, and Abs makes upward and
            // downward offsets count the same.
            _additionalLines = Math.Abs(Convert.ToInt32(config.Offset.Y / config.SymbolSize.Y));
            // Example: slot 300 high, symbols 100, offset −100 give 1 offset line and 3 + 1 + 1 =
            // 5 lines.
            _lineCount = (int)Math.Ceiling(config.SlotSize.Y / config.SymbolSize.Y) + 1 + _additionalLines;
            _lineCount += extraRowsCount;

            // Height spans all lines but one: with 5 lines of 100, it is 100 × 4 = 400.
            _slotSize = new Vector2D(config.SlotSize.X, config.SymbolSize.Y * (_lineCount - 1));
        }
        
        /// <summary>
        /// One more than the offset-derived lines; extraRowsCount is not included.
        /// </summary>
        public virtual int AdditionalLines => _additionalLines + 1;
        
        public virtual int ReelCount => _config.ReelCount;
        
        public virtual int LineCount => _lineCount;

        public virtual Vector2D SlotSize => _slotSize;
        
        public virtual Vector2D SymbolSize => _config.SymbolSize;

        public virtual Vector2D Offset => _config.Offset;
        
        public virtual float FPS => _config.FPS;
        
        public virtual Func<float, float, float, float> GetStartEasing(int reelIndex)
        {
            return _config.GetStartEasing(reelIndex);
        }

        public virtual Func<float, float, float, float> GetStopEasing(int reelIndex)
        {
            return _config.GetStopEasing(reelIndex);
        }
    }
}
