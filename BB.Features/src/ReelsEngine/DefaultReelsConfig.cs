/*
 * Holds reel layout sizes, reel and line counts, frame rate, and one start and one stop easing
 * function per reel. The easing arrays are sized from the constructor's reelCount. Every reel
 * starts with Sine.EaseOut for starting and Back.EaseInOut for stopping, and the setters replace a
 * single reel's function. FPS starts at 60, and Offset keeps its default value until assigned.
 */
using System;
using Monosyne;
using Monosyne.Utils.Tweeners;

namespace BB.Features.ReelsEngine
{
    /// <summary>
    /// Defines configuration of reelengine
    /// </summary>
    public class DefaultReelsConfig : IReelsConfig
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DefaultReelsConfig(Vector2D slotSize, Vector2D symbolSize, int reelCount, int lineCount)
        {
            _startEasings = new Func<float, float, float, float>[reelCount];
            _stopEasings = new Func<float, float, float, float>[reelCount];
            // All reels share the same delegate until a reel's easing is replaced.
            SetDefaultEasings(_startEasings, Sine.EaseOut);
            SetDefaultEasings(_stopEasings, Back.EaseInOut);

            SlotSize = slotSize;
            SymbolSize = symbolSize;

            ReelCount = reelCount;
            LineCount = lineCount;

            FPS = 60f;
        }
        
        #region Implementation of IReelsConfig

        public Vector2D SlotSize { get; set; }
        
        public Vector2D SymbolSize { get; set; }

        public Vector2D Offset { get; set; }

        public float FPS { get; set; }
        
        public int ReelCount { get; set; }
        
        public int LineCount { get; set; }

        public Func<float, float, float, float> GetStartEasing(int reelIndex)
        {
            // No bounds check, so a reel index outside the array throws.
            return _startEasings[reelIndex];
        }

        public Func<float, float, float, float> GetStopEasing(int reelIndex)
        {
            return _stopEasings[reelIndex];
        }

        public void SetStartEasing(int reelIndex, Func<float, float, float, float> easing)
        {
            // The check uses ReelCount, while the array length stays at the constructor's
            // reelCount whatever ReelCount later becomes.
            if (reelIndex < ReelCount)
                _startEasings[reelIndex] = easing;
        }

        public void SetStopEasing(int reelIndex, Func<float, float, float, float> easing)
        {
            if (reelIndex < ReelCount)
                _stopEasings[reelIndex] = easing;
        }

        private void SetDefaultEasings(Func<float, float, float, float>[] easings, Func<float, float, float, float> easing)
        {
            for (var i = 0; i < easings.Length; i++)
            {
                easings[i] = easing;
            }
        }

        #endregion

        #region Private fields

        private readonly Func<float, float, float, float>[] _startEasings;

        private readonly Func<float, float, float, float>[] _stopEasings;

        #endregion
    }
}
