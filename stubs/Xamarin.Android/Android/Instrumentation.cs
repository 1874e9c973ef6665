// Stand-in for Android.App.Instrumentation of Xamarin.Android: the calls with which a host (the system, or a test
// runner) drives an application's and an activity's lifecycle; each runs the lifecycle method it names.
using Android.Content;
using Android.OS;

namespace Android.App
{
    public class Instrumentation : Java.Lang.Object
    {
        public virtual void CallApplicationOnCreate(Application app) => app.OnCreate();

        public virtual void CallActivityOnCreate(Activity activity, Bundle icicle) => activity.OnCreate(icicle);

        public virtual void CallActivityOnStart(Activity activity) => activity.OnStart();

        public virtual void CallActivityOnResume(Activity activity) => activity.OnResume();

        public virtual void CallActivityOnNewIntent(Activity activity, Intent intent) => activity.OnNewIntent(intent);

        public virtual void CallActivityOnPause(Activity activity) => activity.OnPause();

        public virtual void CallActivityOnStop(Activity activity) => activity.OnStop();

        public virtual void CallActivityOnDestroy(Activity activity) => activity.OnDestroy();
    }
}
