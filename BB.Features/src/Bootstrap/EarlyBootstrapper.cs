/*
 * Does the first startup steps: fixes the thread cultures, sets up logging, logs build info,
 * creates the app and sets up crash handling, and exposes the paths, storage, directories, config
 * and crash utilities as fields. Initialize is a separate later call that hands the bootstrapper
 * to the early initializer.
 */
using System.Globalization;
using BB.Assets;
using BB.Features.Crashes;
using Core.Storage;
using XLog;

namespace BB.Features.Bootstrap {
  public class EarlyBootstrapper {
    private readonly IEarlyInitializer _earlyInitializer;
    public readonly Paths Paths;
    public readonly IStorage Storage;
    public readonly Directories Directories;
    public readonly IBingoApp App;
    public readonly IAppConfig AppConfig;
    public readonly CrashHandlerUtils CrashHandlerUtils;

    public EarlyBootstrapper(
        Paths paths,
        IStorage storage,
        Directories directories,
        IEarlyInitializer earlyInitializer,
        ILogConfiguration logConfiguration,
        IAppConfig appConfig) {
      // Threads without a culture of their own then format numbers and dates with the invariant
      // culture.
      CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
      CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.InvariantCulture;
      Paths = paths;
      Storage = storage;
      _earlyInitializer = earlyInitializer;
      Directories = directories;
      // Logging is configured before LogBuildInfo, so the build info goes through the configured
      // XLog targets.
      new LogConfigurator(logConfiguration).InitLogger();
      LogBuildInfo();
      AppConfig = appConfig;
      App = earlyInitializer.CreateApp();
      CrashHandlerUtils = new CrashHandlerUtils(Directories);
    }

    /// <summary>
    /// Passes itself to the initializer, so the fields set in the constructor must be complete
    /// first.
    /// </summary>
    public void Initialize() => _earlyInitializer.Initialize(this);

    private void LogBuildInfo() =>
        LogManager.Default.GetLogger("EarlyBootstrapper").Info("\n" + BuildInfo.Info);
  }
}
