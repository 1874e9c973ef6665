/*
 * Drives the FTUE part-loading progress bar from the events of FtuePartLoadingEventAggregator.
 * Each handler marshals its work to the game thread, so all counters and the view are touched from
 * that thread only. After Started, a repeating timer nudges progress forward by one unit per
 * interval. Each PartCompleted jumps progress up to completedParts × SubPartsCount and restarts
 * the timer interval. Each PartAdded raises the maximum and rescales the current progress.
 * Finished or Canceled stops the timer. Subscriptions exist only between OnStart and OnStop.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Ftue.Analytics;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Threading;

namespace BB.Features.Ftue.PartLoading
{
    public class FtuePartLoadingController : ControllerBase
    {
        /// <summary>
        /// Progress units added on each fake timer tick.
        /// </summary>
        const int Step = 1;
        const int OnePart = 1;

        readonly IUiFactory _uiFactory;
        readonly IFtueAnalytics _analytics;
        readonly IThreadEnvironment _gameThreadEnvironment;
        readonly FtuePartLoadingEventAggregator _eventAggregator;
        readonly FtuePartLoadingControllerParameters _parameters;
 
        IFtuePartLoadingView _ftuePartLoadingView;
        GameTimer _gameTimer;
        /// <summary>
        /// Parts reported complete since the last Show. Together with SubPartsCount, this sets the
        /// progress floor that a completion jumps to.
        /// </summary>
        int _completedParts;
        int _currentProgress;
        int _partsCount;
 
        /// <summary>
        /// The timer exists only between Show and a stop, so this also gates the PartCompleted
        /// handling.
        /// </summary>
        private bool IsLoadingStarted => _gameTimer != null;

        public FtuePartLoadingController(
            FtuePartLoadingControllerParameters controllerParameters,
            IUiFactory uiFactory,
            IFtueAnalytics analytics,
            IThreadEnvironment gameThreadEnvironment,
            FtuePartLoadingEventAggregator eventAggregator)
        {
            _parameters = controllerParameters;
            _uiFactory = uiFactory;
            _analytics = analytics;
            _gameThreadEnvironment = gameThreadEnvironment;
            _eventAggregator = eventAggregator;
        }

        protected override void OnInitialize()
        {
            _ftuePartLoadingView = _uiFactory.Create<IFtuePartLoadingView>();
        }
        
        protected override void OnStart()
        {
            Canvas.AddChild(_ftuePartLoadingView);
            // The view is attached up front but stays hidden until a Started event arrives.
            _ftuePartLoadingView.Hide();
            _eventAggregator.Started.Subscribe(OnStarted);
            _eventAggregator.Canceled.Subscribe(OnCanceled);
            _eventAggregator.PartAdded.Subscribe(OnPartAdded);
            _eventAggregator.PartCompleted.Subscribe(OnPartCompleted);
            _eventAggregator.Finished.Subscribe(OnFinished);
        }

        protected override void OnStop()
        {
            // The timer is stopped before unsubscribing so that no tick touches the view after it
            // is removed from the canvas.
            StopFakeProgress();
            _eventAggregator.Started.Unsubscribe(OnStarted);
            _eventAggregator.Canceled.Unsubscribe(OnCanceled);
            _eventAggregator.PartAdded.Unsubscribe(OnPartAdded);
            _eventAggregator.PartCompleted.Unsubscribe(OnPartCompleted);
            _eventAggregator.Finished.Unsubscribe(OnFinished);
            Canvas.RemoveChild(_ftuePartLoadingView);
        }

        protected override void OnDispose()
        {
            _ftuePartLoadingView.Dispose();
        }

        private void OnStarted()
        {
            _gameThreadEnvironment.MarshalAsync(() => Show());
        }

        private void OnCanceled()
        {
            _gameThreadEnvironment.MarshalAsync(() =>
            {
                StopFakeProgress();
                _ftuePartLoadingView.Hide();
            });
        }

        void OnPartAdded()
        {
            _gameThreadEnvironment.MarshalAsync(() => AddPart(OnePart));
        }

        void OnPartCompleted()
        {
            _gameThreadEnvironment.MarshalAsync(() =>
            {
                // A completion that arrives before Started, or after Cancel or Finish, is ignored.
                if (!IsLoadingStarted)
                {
                    return;
                }
                
                _completedParts++;
                // The target is completedParts × SubPartsCount. With SubPartsCount 10, two
                // completed parts and current progress 13, value is 7 and progress becomes 20. If
                // fake ticks already reached 23, value is −3 and nothing changes, so the bar never
                // moves backwards.
                var value = _completedParts * _parameters.SubPartsCount - _currentProgress;
                if ( value > 0)
                {
                    // Restarting the interval keeps a fake tick from landing immediately after a
                    // real jump.
                    ResetFakeProgress();
                    AddProgress(value);
                }
            });
        }

        /// <summary>
        /// Like the other handlers, this one is marshalled to the game thread.
        /// </summary>
        private void OnFinished()
        {
            // Unlike Canceled, this leaves the view visible and runs it to its end.
            _gameThreadEnvironment.MarshalAsync(() =>
            {
                StopFakeProgress();
                _ftuePartLoadingView.JumpToEnd();
            });
        }

        void AddPart(int parts)
        {
            _partsCount += parts;
            // Scales the current progress proportionally to the new maximum using integer
            // division. For example, if the max was 100 (set by Show), the first added part sets
            // it to 10, and progress 30 becomes 10 × 30 / 100 = 3.
            var total = _partsCount * _parameters.SubPartsCount;
            var previousTotal = (int) _ftuePartLoadingView.GetMax();
            _ftuePartLoadingView.SetMax(total);
            // Skipping a previous max of zero avoids dividing by zero.
            if (previousTotal > 0 )
            {
                _currentProgress = total * _currentProgress / previousTotal;
            }
        }

        void Show()
        {
            // The counters reset on every Started, so a second loading session begins from zero.
            _currentProgress = 0;
            _completedParts = 0;
            _partsCount = 0;
            
            _ftuePartLoadingView.Show();
            // The initial maximum comes from the configured PartsCount, while _partsCount restarts
            // at zero. The first AddPart therefore replaces this maximum.
            _ftuePartLoadingView.SetMax(_parameters.PartsCount * _parameters.SubPartsCount);

            StartFakeProgress();

            _analytics.SendPreloaderImpression();
        }

        void StartFakeProgress()
        {
            // The guard keeps a repeated Started from creating a second timer and doubling the
            // ticks.
            if (!IsLoadingStarted)
            {
                _gameTimer = new GameTimer(_parameters.FakeProgressIntervalMs, Canvas.GetFramePulse(), GameTimer.TimerMode.Continuous);
                _gameTimer.Elapsed += OnTimerElapsed;
                _gameTimer.Start();
            }
        }

        void StopFakeProgress()
        {
            if (IsLoadingStarted)
            {
                _gameTimer.Elapsed -= OnTimerElapsed;
                _gameTimer.Stop();
                _gameTimer = null;
            }
        }

        void ResetFakeProgress()
        {
            if (IsLoadingStarted)
            {
                _gameTimer.Reset();
            }
        }

        void OnTimerElapsed()
        {
            AddProgress(Step);
        }

        async void AddProgress(int value)
        {
            // The counter advances at once. The view animates towards it using StopToken, so
            // pending animation is tied to the controller's stop.
            _currentProgress += value;
            await _ftuePartLoadingView.SetProgressAsync(_currentProgress, StopToken);
        }
    }
}
