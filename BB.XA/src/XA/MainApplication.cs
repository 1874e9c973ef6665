/*
 * Prepares the app's storage layout and early bootstrapping when the Android application is
 * created, before any activity runs. GetPaths derives every folder from the personal folder and
 * moves some folders under Cache. The resulting paths feed the directories, the crash-log location
 * and the log configuration handed to EarlyBootstrapper, which MainActivity later reads.
 */
using System;
using System.IO;
using Android.App;
using Android.Runtime;
using BB.Features.Bootstrap;
using Core.Storage;

namespace BB.XA
{
    public abstract class MainApplication : Application
    {
        public EarlyBootstrapper EarlyBootstrapper;

        protected MainApplication( IntPtr javaReference, JniHandleOwnership transfer )
                                         : base( javaReference, transfer )
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            var earlyInitializer = new AndroidEarlyInitializer(this);
            var paths = GetPaths();
            var storage = new XStorage();
            var directories = new Assets.Directories(paths, storage);
            var crashReportsSubdirId = BB.Crashes.CrashIds.CrashContainerId;
            // The crash log sits in the crash-report subdirectory for the crash container id.
            var crashLogFilePath = Path.Combine(directories.CrashReports.Subdirectory(crashReportsSubdirId).Path, "crashlog.log");
            var logConfiguration = new AndroidLogConfiguration(paths, crashLogFilePath, "BingoBlitz");
            // Assigned before Initialize, so the field is already set even if initialization
            // throws.
            this.EarlyBootstrapper = new EarlyBootstrapper(paths, storage, directories, earlyInitializer, logConfiguration, GetAppConfig());
            this.EarlyBootstrapper.Initialize();
        }

        protected abstract IAppConfig GetAppConfig();

        private static Assets.Paths GetPaths()
        {
            var gameDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            var logsDir = Path.Combine(gameDir, "Logs");
            var cacheDir = Path.Combine(gameDir, "Cache");

            // Cache is created first so the moves below have an existing parent directory.
            if (!Directory.Exists(cacheDir))
            {
                Directory.CreateDirectory(cacheDir);
            }
            
            // Each of these folders found directly in the game folder is moved into Cache, e.g.
            // G/Images becomes G/Cache/Images; absent ones are skipped.
            foreach (var dirName in new[] { "StaticData", "SplashScreen", "RemoteResources", "Images" })
            {
                var dirPath = Path.Combine(gameDir, dirName);
                if (Directory.Exists(dirPath))
                {
                    Directory.Move(dirPath, Path.Combine(cacheDir, dirName));
                }
            }
            
            return new Assets.Paths
            {
                Game = gameDir,
                Cache = cacheDir,
                Logs = logsDir,
                CrashReports = Path.Combine(gameDir, "CrashReports"),
                AnrReports = Path.Combine(gameDir, "AnrReports"),
                Assets = "Assets"
            };
        }
    }
}
