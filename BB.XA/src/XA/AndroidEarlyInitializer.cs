/*
 * Early startup hook for Android. Initialize sets up crash and ANR reporting using the
 * bootstrapper's app and directories, then calls web view setup. CreateApp returns an AndroidApp
 * that tracks the lifecycle of the same Application.
 */
using BB.Features.Bootstrap;
using BB.XA.ANRs;
using BB.XA.Crashes;
using Android.App;

namespace BB.XA
{
    public class AndroidEarlyInitializer : IEarlyInitializer
    {
        private readonly Application _application;

        public AndroidEarlyInitializer(Application application)
        {
            _application = application;
        }

        public void Initialize(EarlyBootstrapper earlyBootstrapper)
        {
            // The crash handler is given the application context and the crash report directory,
            // and is initialized with the configured crash application id.
            new AndroidRestCrashHandler(_application.ApplicationContext, earlyBootstrapper.App, earlyBootstrapper.CrashHandlerUtils, earlyBootstrapper.Directories.CrashReports).Initialize(earlyBootstrapper.AppConfig.CrashApplicationId);
            // The ANR handler gets the ANR report directory and the game directory's "Settings"
            // subdirectory.
            new AndroidAnrHandler(earlyBootstrapper.App, earlyBootstrapper.Directories.AnrReports, earlyBootstrapper.Directories.Game.Subdirectory("Settings")).Initialize();
            AndroidWebView.Initialize();
        }

        public IBingoApp CreateApp()
        {
            return new AndroidApp(_application);
        }
    }
}
