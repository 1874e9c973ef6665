/*
 * Drives duel-time callbacks from the server clock. Start records the server zero time and
 * subscribes to frame pulses and clock synchronizations. Each pulse, and each synchronization once
 * marshalled to the game thread, computes the milliseconds elapsed since zero time and passes that
 * value to every registered callback. The elapsed time handed to callbacks never decreases.
 */
using System;
using System.Collections.Generic;
using BB.Features.Pvp.Duel.Timer;
using BB.Features.Utils.TimeServices.Server;
using BB.Features.Pvp.Logging;
using Core.Threading;
using Core.Utils;
using Monosyne;

namespace BB.Features.Pvp.Duel.Modules.RealDuel
{
    internal class PvpSynchronizedTimer : IPvpTimer, IDisposable
    {
        private readonly IServerTimeSynchronizationService       _serverTimeSynchronizationService;
        private readonly IThreadEnvironment                      _gameThreadEnvironment;
        private readonly IPvpDuelEventLogger                     _duelEventLogger;
        private readonly IFramePulse                             _framePulse;
        private readonly List<PvpTimerCallback>                  _conditionalCallbacks = new List<PvpTimerCallback>();

        private DateTime _serverRoundStartTime;
        /// <summary>
        /// The last elapsed value delivered. It starts at 0, so nothing is delivered before zero
        /// time.
        /// </summary>
        private int      _timeFromStartMs;

        public PvpSynchronizedTimer(IServerTimeSynchronizationService serverTimeSynchronizationService,
            IThreadEnvironment gameThreadEnvironment,
            IPvpDuelEventLogger duelEventLogger,
            IFramePulse framePulse)
        {
            _duelEventLogger                  = duelEventLogger;
            _serverTimeSynchronizationService = serverTimeSynchronizationService;
            _gameThreadEnvironment            = gameThreadEnvironment;
            _framePulse                       = framePulse;
        }

        public IDisposable AddCallback(PvpTimerFunc callbackFunc, int intervalMs = 0)
        {
            var callback = new PvpTimerCallback(callbackFunc, intervalMs);
            _conditionalCallbacks.Add(callback);

            // Disposing the returned handle unregisters the callback.
            return new Disposable(() =>
            {
                _conditionalCallbacks.Remove(callback);
            });
        }

        public void Start(DateTime zeroTime)
        {
            _serverRoundStartTime                        = zeroTime;
            _serverTimeSynchronizationService.ServerTimeSynchronized += OnServerTimeSynchronized;
            _framePulse.FramePulsate += OnTick;
        }

        public void Dispose()
        {
            _serverTimeSynchronizationService.ServerTimeSynchronized -= OnServerTimeSynchronized;
            _framePulse.FramePulsate -= OnTick;
        }

        private void OnServerTimeSynchronized(long difference, string message)
        {
            _duelEventLogger.LogTimerSynchronized(difference, message);
            // After a synchronization, the callbacks run through the game thread environment; the
            // difference and message are only logged.
            _gameThreadEnvironment.MarshalAsync(InvokeCallbacks);
        }
        
        private void OnTick(float _) 
        {
            InvokeCallbacks();
        }

        private void InvokeCallbacks() 
        {
            var serverTime     = _serverTimeSynchronizationService.Now;
            var timeFromStartMs = (int)serverTime.Subtract(_serverRoundStartTime).TotalMilliseconds;

            // For example, after 5000 has been delivered, a synchronization that moves the server
            // clock back to 4800 skips this call. Callbacks resume once the elapsed time reaches
            // 5000 again, and an equal value is delivered again. At 300 ms before zero time the
            // value is -300, which is below the initial 0, so nothing runs.
            if (_timeFromStartMs > timeFromStartMs)
            {
                return;
            }
            
            _timeFromStartMs = timeFromStartMs;
            
            foreach (var conditionalCallback in _conditionalCallbacks)
            {
                conditionalCallback.Invoke(_timeFromStartMs);
            }
        }
    }
}
