/*
 * Measures the average frame rate over fixed batches of frames, capped at 60. Update is called
 * once per frame. CurrentFPS changes only when a batch completes and reads 60 before the first
 * batch ends.
 */
using System;
using Monosyne;

namespace BB.Features.ReelsEngine
{
    internal class FrameCounter
    {
        const int MaxFps = 60;
        private readonly int _frameSampleCount;
        private TimeSpan _span;
        private int _frameCounter;

        public FrameCounter(int frameSampleCount)
        {
            _frameSampleCount = frameSampleCount;
            CurrentFPS = MaxFps;
        }
        
        public int FrameSampleCount => _frameSampleCount;

        public float CurrentFPS { get; private set; }
        
        public void Update(GameTime time)
        {
            _span += time.ElapsedTime;
            
            if (++_frameCounter >= FrameSampleCount)
            {
                // For example, 10 frames totalling 200 ms average 20 ms each, giving 1000 / 20 =
                // 50 fps.
                var averageTotalMilliseconds = (float)(_span.TotalMilliseconds / _frameCounter);
                var fps = 1000.0f;
                if (averageTotalMilliseconds > float.MinValue)
                    fps /= averageTotalMilliseconds;
                CurrentFPS = fps > MaxFps ? MaxFps : fps;

                // Clearing both totals lets each batch be averaged on its own.
                _frameCounter = 0;
                _span = TimeSpan.Zero;
            }
        }
    }
}
