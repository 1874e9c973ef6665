/*
 * Turns frame pulses into a progress value that rises by 0.001 per pulse and falls back to zero
 * once the pulses counted pass the given duration, so the value climbs and then wraps around. The
 * constructor subscribes to the pulse.
 */
namespace BB.Features.Views.Components
{
    using Monosyne;

    public class FramePulseProgressComponent
    {
        private const int DefaultDuration = 10000;

        private readonly int _durationPause;

        private float _elapsed;

        public FramePulseProgressComponent(IFramePulse framePulse, int durationPause = DefaultDuration)
        {
            FramePulse = framePulse;
            _durationPause = durationPause;

            framePulse.FramePulsate += OnFramePulsate;
        }

        public IFramePulse FramePulse { get; }
        public float CurrentProgress { get; private set; }
        
        private void OnFramePulsate(float pulses)
        {
            CurrentProgress += 0.001f * pulses;
            _elapsed += pulses;
            
            // Example with the default 10000 and one pulse per frame: at elapsed 10000 the ratio
            // is exactly 1 and progress is 10.0; at 10001 the ratio passes 1 and both values reset
            // to 0.
            if (_elapsed / _durationPause > 1)
            {
                CurrentProgress = 0;
                _elapsed = 0;
            }
        }
    }
}
