/*
 * Subscribes to the game's frame pulse when constructed and detaches in Dispose. Each pulse adds
 * its frame time; once a full second has built up, both rates are recomputed, the counters restart
 * and FpsRecalculated is raised with the new value.
 */
using System;
using Monosyne;

namespace BB.Features.FrameRateMonitoring
{
    /// <summary>
    /// Counts the game's frames and recomputes the frames per second once a second; the average is
    /// taken over every second counted so far.
    /// </summary>
    public class FrameRateMonitor : IFrameRateMonitor, IDisposable
    {
        private const float IntervalMs = 1000f;

        private readonly IFramePulse _framePulse;
        private float _elapsedMs;
        private int _frames;
        private float _fpsSum;
        private int _intervals;

        public FrameRateMonitor(Game game)
        {
            _framePulse = game.FramePulse;
            _framePulse.FramePulsate += OnFramePulsate;
        }

        public event Action<float> FpsRecalculated = delegate { };

        public float Fps { get; private set; }

        public float AverageFps { get; private set; }

        public void Dispose()
        {
            _framePulse.FramePulsate -= OnFramePulsate;
        }

        private void OnFramePulsate(float frameTimeMs)
        {
            _elapsedMs += frameTimeMs;
            _frames++;
            if (_elapsedMs < IntervalMs)
                return;

            // Example: 62 frames over 1,010 ms gives 62 * 1000 / 1010 ≈ 61.4 fps. The 10 ms past
            // the second is not carried over, because _elapsedMs resets to zero.
            Fps = _frames * 1000f / _elapsedMs;
            _fpsSum += Fps;
            AverageFps = _fpsSum / ++_intervals;
            _elapsedMs = 0;
            _frames = 0;
            FpsRecalculated(Fps);
        }
    }
}
