/*
 * Debounces search input: each InputChanged restarts a frame-pulse timer, and Search fires with
 * the latest string only after the interval passes with no new input, 200 milliseconds by default.
 */
using System;
using Monosyne;

namespace BB.Utils
{
    public class SearchThrottler
    {
        public event Action<string> Search = s => { };
        
        private const int ThrottleInterval = 200;
        
        private readonly GameTimer _timer;
        
        private string _searchString;

        public SearchThrottler(int throttleInterval, IFramePulse pulse)
        {
            _timer = new GameTimer(throttleInterval, pulse, GameTimer.TimerMode.ManualUpdate);
            // Stopped at once so no search fires before the first input.
            _timer.Stop();
            _timer.Elapsed += OnElapsed;
        }
        
        public SearchThrottler(IFramePulse pulse) : this(ThrottleInterval, pulse)
        {
            
        }

        public void InputChanged(string input)
        {
            _searchString = input;
            // E.g. inputs at 0 and 150 ms with the default interval restart the wait, so Search
            // gets the second string at about 350 ms.
            _timer.Stop();
            _timer.Reset();
            _timer.Start();
        }

        private void OnElapsed()
        {
            Search(_searchString);
        }
    }
}
