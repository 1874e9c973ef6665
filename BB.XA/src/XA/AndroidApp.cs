/*
 * Turns Android's per-activity lifecycle callbacks into app-wide Paused, Resumed and Stopped
 * events. The constructor registers a nested callback object with the Application. Each activity
 * pause schedules a 500 ms check on a Handler, and any resume cancels that check, so moving from
 * one activity to another inside the app is not treated as going to background. Only a check that
 * runs while the app is still paused marks it background and raises Paused; the next resume then
 * raises Resumed. Destroying MainActivity raises Stopped.
 */
using System;
using Android.App;
using Android.OS;
using XLog;
using XLog.Formatters;
using GameContext = Monosyne.GameContext;
using IBingoApp = BB.Features.Bootstrap.IBingoApp;
using LogLevel = Android.Util.LogPriority;
using MessageQueue = Monosyne.MessageQueue;

namespace BB.XA
{
    public class AndroidApp : IBingoApp
    {
        /// <summary>
        /// Each event starts with an empty handler, so raising it never needs a null check, even
        /// with no subscribers.
        /// </summary>
        public event Action Paused = () => { };
        public event Action Resumed = () => { };
        public event Action Stopped = () => { };

        public AndroidApp(Application application)
        {
            application.RegisterActivityLifecycleCallbacks(new ActivityLifecycleCallbacks(this));
        }

        private void OnPaused()
        {
            Paused();

            // The default log is flushed after the Paused handlers run, so buffered output is
            // written as the app goes to background. The null check covers the case where no
            // default log manager exists yet.
            if (LogManager.Default != null)
                LogManager.Default.Flush();
        }

        private void OnResumed()
        {
            Resumed();
        }

        private void OnStopped()
        {
            Stopped();
        }

        private class ActivityLifecycleCallbacks : Java.Lang.Object, Application.IActivityLifecycleCallbacks
        {
            /// <summary>
            /// This static initializer calls LogManager.Default directly, so LogManager.Default
            /// must be set before this class is first used.
            /// </summary>
            private static readonly Logger Log = LogManager.Default.GetLogger("ActivityLifecycleCallbacks");

            private readonly AndroidApp _app;
            private readonly Handler _handler;

            /// <summary>
            /// _paused records whether the latest activity event was a pause. _foreground records
            /// whether the app currently counts as visible. Both start as a visible, unpaused app.
            /// </summary>
            private bool _paused;
            private bool _foreground;
            private Java.Lang.Runnable _check;

            /// <summary>
            /// Holds when the app last went to background; a later resume uses it to compute the
            /// sleep time. It starts at construction time.
            /// </summary>
            private DateTime _pausedTime;

            public ActivityLifecycleCallbacks(AndroidApp app)
            {
                _app = app;
                _handler = new Handler();

                _pausedTime = DateTime.UtcNow;
                _foreground = true;
                _paused = false;
            }

            public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
            {
                Log.Debug("OnActivityCreated: " + activity.ComponentName.ClassName);
            }

            public void OnActivityStarted(Activity activity)
            {
                Log.Debug("OnActivityStarted: " + activity.ComponentName.ClassName);
            }

            public void OnActivityResumed(Activity activity)
            {
                Log.Debug("OnActivityResumed: " + activity.ComponentName.ClassName);

                _paused = false;
                // Captured before _foreground is reset, because it decides whether this resume
                // ends a background period.
                bool wasBackground = !_foreground;
                _foreground = true;

                // Cancelling the pending check means that when one activity pauses and another
                // resumes within 500 ms, background is never reported.
                if (_check != null) 
                    _handler.RemoveCallbacks(_check);

                if (wasBackground)
                {
                    // For example, backgrounded at 10:00:00 and resumed at 10:02:30 gives a sleep
                    // time of 00:02:30.
                    TimeSpan sleepTime = DateTime.UtcNow - _pausedTime;
                    Log.Info($"Application went foreground, sleep time = {sleepTime}");
                    _app.OnResumed();
                }
                else
                {
                    Log.Info("Application is still in foreground");
                }
            }

            public void OnActivityPaused(Activity activity)
            {
                Log.Debug("OnActivityPaused: " + activity.ComponentName.ClassName);

                _paused = true;

                // Removing the earlier check means only the check from the latest pause can run.
                if (_check != null) 
                    _handler.RemoveCallbacks(_check);

                // The runnable is stored in _check so that a later resume, pause or Dispose can
                // remove it. It runs 500 ms after the pause.
                _handler.PostDelayed(_check = new Java.Lang.Runnable(() =>
                {
                    // Both flags are re-read when the check fires. A resume in between clears
                    // _paused. The _foreground test stops OnPaused from being raised twice for one
                    // background period.
                    if (_foreground && _paused)
                    {
                        _foreground = false;
                        _pausedTime = DateTime.UtcNow;

                        Log.Debug($"Application went background at {_pausedTime}");
                        _app.OnPaused();
                    }
                    else
                    {
                        Log.Info("Application is still in foreground");
                    }
                }), 500);
            }

            public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
            {
                Log.Debug("OnActivitySaveInstanceState: " + activity.ComponentName.ClassName);
            }

            public void OnActivityStopped(Activity activity)
            {
                Log.Debug("OnActivityStopped: " + activity.ComponentName.ClassName);
            }

            public void OnActivityDestroyed(Activity activity)
            {
                Log.Debug("OnActivityDestroyed: " + activity.ComponentName.ClassName);
                // Only MainActivity's destruction raises Stopped; destroying any other activity is
                // just logged.
                if (activity is MainActivity)
                {
                    _app.OnStopped();
                }
            }

            /// <summary>
            /// Removes any pending check before disposing the handler, so the check cannot run
            /// against a released handler.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    if (_check != null)
                        _handler.RemoveCallbacks(_check);

                    _handler.Dispose();
                }
            }
        }
    }
}
