// Stand-in for Android.Content, Android.Content.PM and Android.Content.Res of Xamarin.Android: one local package, no other apps to start, in-memory clipboard and preferences.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ClipboardService = "clipboard";
        public const string ConnectivityService = "connectivity";
        public const string NotificationService = "notification";
        public const string PowerService = "power";
        public const string TelephonyService = "phone";
        public const string WifiService = "wifi";
        public const string WindowService = "window";

        private static readonly Dictionary<string, Java.Lang.Object> Services = new Dictionary<string, Java.Lang.Object>();

        protected Context()
        {
        }

        protected Context(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public virtual Context ApplicationContext => (Context)Android.App.Application.Current ?? this;
        public virtual string PackageName => Host.PackageName;
        public virtual PackageManager PackageManager => Host.PackageManager;
        public virtual ContentResolver ContentResolver => Host.ContentResolver;
        public virtual Resources Resources => Host.Resources;
        public virtual ApplicationInfo ApplicationInfo => Host.PackageManager.ApplicationInfo;

        /// <summary>Returns the host's service of that name, or null when the host has none.</summary>
        public virtual Java.Lang.Object GetSystemService(string name)
        {
            lock (Services)
            {
                if (!Services.TryGetValue(name, out var service))
                {
                    service = Host.CreateService(name);
                    if (service != null)
                    {
                        Services[name] = service;
                    }
                }

                return service;
            }
        }

        /// <summary>No other application is installed here, so every intent is unhandled.</summary>
        public virtual void StartActivity(Intent intent)
        {
            // This throws even for an intent that names one of this app's own activities by
            // Component. Android would start that activity.
            throw new ActivityNotFoundException("No Activity found to handle " + intent);
        }

        /// <summary>
        /// The mode is ignored, and the values live only in memory, so they are gone when the
        /// process ends. Android keeps each named preferences file on disk.
        /// </summary>
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return SharedPreferences.Get(name);
        }
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper()
        {
        }

        public ContextWrapper(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public enum FileCreationMode
    {
        Private = 0
    }

    /// <summary>What the stand-in host knows about the one package it runs.</summary>
    internal static class Host
    {
        private static readonly Assembly Entry = Assembly.GetEntryAssembly() ?? typeof(Host).Assembly;

        public static readonly string PackageName = Entry.GetName().Name;
        public static readonly string VersionName = Entry.GetName().Version?.ToString() ?? "1.0";
        public static readonly PackageManager PackageManager = new PackageManager();
        public static readonly ContentResolver ContentResolver = new ContentResolver();
        public static readonly Resources Resources = new Resources();

        public static Java.Lang.Object CreateService(string name)
        {
            switch (name)
            {
                case Context.ClipboardService: return new ClipboardManager();
                case Context.ConnectivityService: return new Android.Net.ConnectivityManager();
                case Context.NotificationService: return new Android.App.NotificationManager();
                case Context.PowerService: return new PowerManager();
                case Context.TelephonyService: return new Android.Telephony.TelephonyManager();
                case Context.WifiService: return new Android.Net.Wifi.WifiManager();
                case Context.WindowService: return new Android.Views.WindowManager();
                default: return null;
            }
        }
    }

    public class ContentResolver : Java.Lang.Object
    {
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string package, string className)
        {
            PackageName = package;
            ClassName = className;
        }

        public string PackageName { get; }
        public string ClassName { get; }
    }

    /// <summary>Flags of PackageManager queries; the app's callers name them from Android.Content.</summary>
    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 0x1,
        MetaData = 0x80,
        MatchDefaultOnly = 0x10000
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x04000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000
    }

    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        private List<string> _categories;

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = new ComponentName(packageContext.PackageName, type.FullName);
        }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string DataString => Data?.ToString();
        public ComponentName Component { get; set; }
        public ActivityFlags Flags { get; private set; }
        public string Type { get; private set; }
        public ICollection<string> Categories => _categories;
        public Bundle Extras { get; private set; }

        public static Intent CreateChooser(Intent target, string title)
        {
            return new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra(ExtraTitle, title);
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent AddCategory(string category)
        {
            (_categories ??= new List<string>()).Add(category);
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            (Extras ??= new Bundle()).PutString(name, value);
            return this;
        }

        public Intent PutExtra(string name, IParcelable value)
        {
            (Extras ??= new Bundle()).PutParcelable(name, value);
            return this;
        }

        public Intent PutExtras(Bundle extras)
        {
            (Extras ??= new Bundle()).PutAll(extras);
            return this;
        }

        public override string ToString() => $"Intent {{ act={Action} dat={DataString} cmp={Component?.ClassName} }}";
    }

    public class ActivityNotFoundException : Java.Lang.Throwable
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }

    public interface IDialogInterface : Android.Runtime.IJavaObject
    {
        void Cancel();
        void Dismiss();
    }

    public interface IDialogInterfaceOnClickListener : Android.Runtime.IJavaObject
    {
        void OnClick(IDialogInterface dialog, int which);
    }

    public interface IDialogInterfaceOnCancelListener : Android.Runtime.IJavaObject
    {
        void OnCancel(IDialogInterface dialog);
    }

    public class ClipData : Java.Lang.Object
    {
        private readonly List<Item> _items = new List<Item>();

        private ClipData(ClipDescription description, Item item)
        {
            Description = description;
            _items.Add(item);
        }

        public ClipDescription Description { get; }
        public int ItemCount => _items.Count;

        public static ClipData NewPlainText(string label, string text)
        {
            return new ClipData(new ClipDescription(label, "text/plain"), new Item(text));
        }

        public Item GetItemAt(int index) => _items[index];

        public class Item : Java.Lang.Object
        {
            public Item(string text)
            {
                Text = text;
            }

            public string Text { get; }
        }
    }

    public class ClipDescription : Java.Lang.Object
    {
        private readonly string[] _mimeTypes;

        public ClipDescription(string label, params string[] mimeTypes)
        {
            Label = label;
            _mimeTypes = mimeTypes;
        }

        public string Label { get; }

        public bool HasMimeType(string mimeType) => _mimeTypes.Contains(mimeType);
    }

    /// <summary>The process's own clipboard.</summary>
    public class ClipboardManager : Java.Lang.Object
    {
        public ClipData PrimaryClip { get; set; }
        public bool HasPrimaryClip => PrimaryClip != null;
        public ClipDescription PrimaryClipDescription => PrimaryClip?.Description;
    }

    public interface ISharedPreferences : Android.Runtime.IJavaObject
    {
        ISharedPreferencesEditor Edit();
        string GetString(string key, string defValue);
        bool Contains(string key);
        IDictionary<string, object> All { get; }
    }

    public interface ISharedPreferencesEditor : Android.Runtime.IJavaObject
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor Remove(string key);
        ISharedPreferencesEditor Clear();
        void Apply();
        bool Commit();
    }

    /// <summary>Named preference files kept in memory for the life of the process.</summary>
    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        private static readonly Dictionary<string, SharedPreferences> Files = new Dictionary<string, SharedPreferences>();
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public static SharedPreferences Get(string name)
        {
            lock (Files)
            {
                if (!Files.TryGetValue(name, out var file))
                {
                    Files[name] = file = new SharedPreferences();
                }

                return file;
            }
        }

        public IDictionary<string, object> All
        {
            get
            {
                lock (_values)
                {
                    return new Dictionary<string, object>(_values);
                }
            }
        }

        public bool Contains(string key)
        {
            lock (_values)
            {
                return _values.ContainsKey(key);
            }
        }

        public string GetString(string key, string defValue)
        {
            lock (_values)
            {
                return _values.TryGetValue(key, out var value) ? (string)value : defValue;
            }
        }

        public ISharedPreferencesEditor Edit() => new Editor(this);

        private sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            private readonly SharedPreferences _owner;
            private readonly Dictionary<string, object> _changes = new Dictionary<string, object>();
            private readonly HashSet<string> _removed = new HashSet<string>();
            private bool _clear;

            public Editor(SharedPreferences owner)
            {
                _owner = owner;
            }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                _changes[key] = value;
                return this;
            }

            public ISharedPreferencesEditor Remove(string key)
            {
                _removed.Add(key);
                return this;
            }

            public ISharedPreferencesEditor Clear()
            {
                _clear = true;
                return this;
            }

            /// <summary>
            /// Apply writes here at once and synchronously. On Android the in-memory change is also
            /// immediate, but the disk write happens in the background.
            /// </summary>
            public void Apply() => Commit();

            public bool Commit()
            {
                lock (_owner._values)
                {
                    if (_clear)
                    {
                        _owner._values.Clear();
                    }

                    // Here all removals run before all puts, so PutString followed by Remove on
                    // the same key keeps the value. On Android the later of the two calls on a key
                    // wins, and clearing first matches Android.
                    foreach (var key in _removed)
                    {
                        _owner._values.Remove(key);
                    }

                    foreach (var change in _changes)
                    {
                        if (change.Value == null)
                        {
                            _owner._values.Remove(change.Key);
                        }
                        else
                        {
                            _owner._values[change.Key] = change.Value;
                        }
                    }
                }

                // This is always true here, since nothing is written to disk. On Android, Commit
                // returns false when the write to storage fails.
                return true;
            }
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName;
        public string VersionName;
        public int VersionCode;
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        public string PackageName;
        public int Icon;

        /// <summary>
        /// This returns the package name here. Android returns the label declared in the manifest
        /// and falls back to the package name only when there is none.
        /// </summary>
        public string LoadLabel(PackageManager pm) => PackageName;
    }

    public class ResolveInfo : Java.Lang.Object
    {
    }

    /// <summary>Knows the one package that runs here.</summary>
    public class PackageManager : Java.Lang.Object
    {
        internal readonly ApplicationInfo ApplicationInfo = new ApplicationInfo { PackageName = Host.PackageName };

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != Host.PackageName)
            {
                throw new NameNotFoundException(packageName);
            }

            // Here VersionCode is always 1 and VersionName comes from the entry assembly's
            // version. On Android, both come from the package's manifest.
            return new PackageInfo { PackageName = packageName, VersionName = Host.VersionName, VersionCode = 1 };
        }

        public PackageInfo GetPackageInfo(string packageName, int flags) => GetPackageInfo(packageName, (PackageInfoFlags)flags);

        /// <summary>No other application is installed, so no activity answers an intent.</summary>
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags) => new List<ResolveInfo>();

        public class NameNotFoundException : Java.Lang.Throwable
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }
}

namespace Android.Content.Res
{
    /// <summary>The package ships no Android resources: every lookup misses.</summary>
    public class Resources : Java.Lang.Object
    {
        public Android.Util.DisplayMetrics DisplayMetrics => Android.Views.Display.Default.Metrics();

        /// <summary>Returns 0, Android's "no such resource".</summary>
        public int GetIdentifier(string name, string defType, string defPackage) => 0;

        public string GetString(int id) => throw new NotFoundException("String resource ID #0x" + id.ToString("x"));

        public class NotFoundException : Java.Lang.Throwable
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }
}
