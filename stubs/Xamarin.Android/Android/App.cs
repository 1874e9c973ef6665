// Stand-in for Android.App of Xamarin.Android: Application and Activity whose lifecycle reaches registered lifecycle callbacks; services, manifest attributes, dialogs and notifications without a screen.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        private readonly List<IActivityLifecycleCallbacks> _callbacks = new List<IActivityLifecycleCallbacks>();

        public Application()
        {
            Current = this;
            Looper.PrepareMainLooper();
        }

        public Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Current = this;
            Looper.PrepareMainLooper();
        }

        internal static Application Current { get; private set; }

        public static Context Context => Current;

        public override Context ApplicationContext => this;

        public virtual void OnCreate()
        {
        }

        public virtual void OnTerminate()
        {
        }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback)
        {
            lock (_callbacks)
            {
                _callbacks.Add(callback);
            }
        }

        internal void Dispatch(Action<IActivityLifecycleCallbacks> call)
        {
            IActivityLifecycleCallbacks[] callbacks;
            lock (_callbacks)
            {
                callbacks = _callbacks.ToArray();
            }

            foreach (var callback in callbacks)
            {
                call(callback);
            }
        }

        public interface IActivityLifecycleCallbacks : IJavaObject
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityStarted(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityStopped(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityDestroyed(Activity activity);
        }
    }

    /// <summary>An activity of the running Application; its base lifecycle methods report to the Application's callbacks.</summary>
    public class Activity : ContextWrapper
    {
        public Activity()
        {
            Application = Application.Current;
        }

        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Application = Application.Current;
        }

        public Application Application { get; }
        public Intent Intent { get; set; } = new Intent(Intent.ActionMain);
        public ComponentName ComponentName => new ComponentName(PackageName, GetType().FullName);
        public bool IsFinishing { get; private set; }
        public bool IsDestroyed { get; private set; }
        public override Context ApplicationContext => (Context)Application ?? this;
        public Android.Views.IWindowManager WindowManager => (Android.Views.IWindowManager)GetSystemService(WindowService);
        public Android.Views.Window Window { get; } = new Android.Views.Window();

        /// <summary>Runs the action now on the main thread, otherwise posts it there.</summary>
        public void RunOnUiThread(Action action)
        {
            if (Looper.MyLooper() == Looper.MainLooper)
            {
                action();
            }
            else
            {
                new Handler(Looper.MainLooper).Post(action);
            }
        }

        public virtual void Finish()
        {
            // Only the flag is set here: no OnPause, OnStop or OnDestroy follows and IsDestroyed
            // stays false. On Android, finishing an activity also runs the rest of its lifecycle
            // and destroys it.
            IsFinishing = true;
        }

        protected internal virtual void OnCreate(Bundle savedInstanceState)
        {
            Application?.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));
        }

        protected internal virtual void OnStart()
        {
            Application?.Dispatch(c => c.OnActivityStarted(this));
        }

        protected internal virtual void OnResume()
        {
            Application?.Dispatch(c => c.OnActivityResumed(this));
        }

        protected internal virtual void OnPause()
        {
            Application?.Dispatch(c => c.OnActivityPaused(this));
        }

        protected internal virtual void OnStop()
        {
            Application?.Dispatch(c => c.OnActivityStopped(this));
        }

        protected internal virtual void OnDestroy()
        {
            IsDestroyed = true;
            Application?.Dispatch(c => c.OnActivityDestroyed(this));
        }

        protected internal virtual void OnSaveInstanceState(Bundle outState)
        {
            Application?.Dispatch(c => c.OnActivitySaveInstanceState(this, outState));
        }

        protected internal virtual void OnNewIntent(Intent intent)
        {
        }

        protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }

    public class Service : ContextWrapper
    {
        public Service()
        {
        }

        public Service(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public virtual void OnCreate()
        {
        }

        public virtual void OnDestroy()
        {
        }
    }

    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string RoundIcon { get; set; }
        public string Theme { get; set; }
        public bool Debuggable { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string RoundIcon { get; set; }
        public string Theme { get; set; }
        public string Name { get; set; }
        public bool Exported { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public bool MainLauncher { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
        public bool Exported { get; set; }
        public string Permission { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public string Value { get; set; }
        public string Resource { get; set; }
    }

    /// <summary>There is no screen: Show keeps the dialog pending, so nobody ever answers it.</summary>
    public class AlertDialog : Java.Lang.Object, IDialogInterface
    {
        public bool IsShowing { get; private set; }

        public void Show() => IsShowing = true;
        /// <summary>
        /// Cancelling here only hides the dialog and calls no cancel listener, because the builder
        /// keeps none. On Android, cancelling a dialog calls its OnCancelListener.
        /// </summary>
        public void Cancel() => IsShowing = false;
        public void Dismiss() => IsShowing = false;

        public class Builder : Java.Lang.Object
        {
            public Builder(Context context)
            {
            }

            /// <summary>
            /// Every setter here ignores its argument, and Create returns a bare dialog, so titles,
            /// messages, buttons and listeners are lost. Android's builder puts all of them on the
            /// dialog it creates.
            /// </summary>
            public Builder SetTitle(string title) => this;
            public Builder SetMessage(string message) => this;
            public Builder SetCancelable(bool cancelable) => this;
            public Builder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) => this;
            public Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) => this;
            public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => this;
            public AlertDialog Create() => new AlertDialog();
        }
    }

    [Flags]
    public enum NotificationFlags
    {
        OngoingEvent = 0x2,
        Insistent = 0x4,
        AutoCancel = 0x10
    }

    [Flags]
    public enum NotificationDefaults
    {
        Sound = 1,
        Vibrate = 2,
        Lights = 4,
        All = -1
    }

    public enum NotificationImportance
    {
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4
    }

    public class Notification : Java.Lang.Object
    {
        public NotificationFlags Flags;
        public Android.Widget.RemoteViews ContentView;
        public Android.Widget.RemoteViews BigContentView;

        public const string ExtraTitle = "android.title";
        public const string ExtraText = "android.text";
        public Bundle Extras = new Bundle();
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
        public Android.Graphics.Color LightColor { get; set; }
        public bool ShouldShowLights { get; private set; }
        public bool ShouldVibrate { get; private set; }
        public long[] VibrationPattern { get; private set; }

        public void EnableLights(bool lights) => ShouldShowLights = lights;
        public void EnableVibration(bool vibration) => ShouldVibrate = vibration;
        /// <summary>
        /// Setting a pattern does not switch vibration on here. On Android, setting a non-empty
        /// pattern also enables vibration on the channel.
        /// </summary>
        public void SetVibrationPattern(long[] pattern) => VibrationPattern = pattern;
    }

    /// <summary>Keeps channels and posted notifications; there is no status bar to show them.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        private readonly Dictionary<string, NotificationChannel> _channels = new Dictionary<string, NotificationChannel>();
        private readonly Dictionary<int, Notification> _active = new Dictionary<int, Notification>();

        public static NotificationManager FromContext(Context context) => (NotificationManager)context.GetSystemService(Context.NotificationService);

        public NotificationChannel GetNotificationChannel(string channelId)
        {
            lock (_channels)
            {
                return _channels.TryGetValue(channelId, out var channel) ? channel : null;
            }
        }

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (_channels)
            {
                // Here a channel with an existing id replaces the old one whole, importance
                // included. On Android, creating an existing channel again updates only some of
                // its fields, such as name and description.
                _channels[channel.Id] = channel;
            }
        }

        public void Notify(int id, Notification notification)
        {
            lock (_active)
            {
                _active[id] = notification;
            }
        }

        public void Cancel(int id)
        {
            lock (_active)
            {
                _active.Remove(id);
            }
        }

        /// <summary>The notifications posted and not cancelled, as the status bar would show them.</summary>
        public Android.Service.Notification.StatusBarNotification[] GetActiveNotifications()
        {
            lock (_active)
            {
                return _active.Select(n => new Android.Service.Notification.StatusBarNotification(n.Key, n.Value)).ToArray();
            }
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000,
        NoCreate = 0x20000000,
        CancelCurrent = 0x10000000,
        UpdateCurrent = 0x8000000,
        Immutable = 0x4000000
    }

    public class PendingIntent : Java.Lang.Object
    {
        private PendingIntent(Intent intent)
        {
            Intent = intent;
        }

        internal Intent Intent { get; }

        /// <summary>
        /// Context, request code and flags are ignored, and a new object is always returned. On
        /// Android, NoCreate gives null when no matching pending intent exists, and UpdateCurrent
        /// or CancelCurrent act on a matching one.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        SensorLandscape = 6,
        SensorPortrait = 7,
        FullSensor = 10
    }
}
