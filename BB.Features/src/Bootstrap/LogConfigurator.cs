/*
 * Sets up XLog as the central logger and routes the Monosyne and IXTALOR engine logs into it.
 * InitXLog builds a line formatter with category names, lets the injected configuration add its
 * targets for the Info to Fatal range, and then starts LogManager. The two nested handlers map
 * each engine's levels onto XLog levels and log under their own categories.
 */
using System;
using System.Collections.Generic;
using BB.Logging;
using XLog.Categories;
using XLog.Formatters;
using IxtalorLogLevel = IXTALOR.Log.LogLevel;
using MonosyneLogLevel = Monosyne.Dev.LogLevel;
using XLogLevel = XLog.LogLevel;

namespace BB.Features.Bootstrap {
  public class LogConfigurator {
    private readonly ILogConfiguration _configuration;

    public LogConfigurator(ILogConfiguration configuration) {
      _configuration = configuration;
    }

    /// <summary>
    /// XLog starts first because the Monosyne and IXTALOR handlers send their output through XLog
    /// loggers.
    /// </summary>
    public void InitLogger() {
      InitXLog();
      InitMonosyneLog();
      InitIxtalorLog();
    }

    private static void InitMonosyneLog() {
      // The flags turn on all four Monosyne levels, so nothing is filtered on the Monosyne side
      // and any filtering is left to XLog.
      Monosyne.Dev.Log.LogLevel =
          MonosyneLogLevel.Debug | MonosyneLogLevel.Info | MonosyneLogLevel.Warning | MonosyneLogLevel.Error;
      Monosyne.Dev.Log.Handler = new MonosyneLogHandler();
    }

    private static void InitIxtalorLog() {
      IXTALOR.Log.LogManager.Handler = new IxtalorLogHandler();
    }

    public void InitXLog() {
      var registrar = new LogCategoryRegistrar();
      var categoryFormatter = new DefaultCategoryFormatter(registrar);
      var formatter = new LineFormatter(categoryFormatter, true, LineEnding.Lf);
      var config = new XLog.LogConfig(formatter, registrar) { IsEnabled = true };
      var minLevel = XLogLevel.Info;
      var maxLevel = XLogLevel.Fatal;
      // Targets get Info as the lowest level and Fatal as the highest, with LF line endings from
      // the formatter.
      _configuration.AddTargets(config, formatter, minLevel, maxLevel, categoryFormatter);
      XLog.LogManager.Init(config);
    }

    private sealed class MonosyneLogHandler : Monosyne.Dev.ILogHandler {
      /// <summary>
      /// This static logger is created when the handler class is first used, which happens in
      /// InitMonosyneLog after InitXLog has run.
      /// </summary>
      private static readonly XLog.Logger Logger = XLog.LogManager.Default.GetLogger("Monosyne");

      /// <summary>
      /// Levels move down one step: Monosyne Debug becomes Trace and Info becomes Debug. A level
      /// value that is not one of these four keys, such as combined flags, makes the indexer throw
      /// KeyNotFoundException.
      /// </summary>
      private static readonly Dictionary<MonosyneLogLevel, XLogLevel> LogLevelMapping =
          new Dictionary<MonosyneLogLevel, XLogLevel> {
            [MonosyneLogLevel.Debug] = XLogLevel.Trace,
            [MonosyneLogLevel.Info] = XLogLevel.Debug,
            [MonosyneLogLevel.Warning] = XLogLevel.Warn,
            [MonosyneLogLevel.Error] = XLogLevel.Error
          };

      public void Log(MonosyneLogLevel logLevel, string message, object[] args) {
        // The message is a composite format string, so a placeholder without a matching argument
        // throws FormatException.
        Logger.Log(LogLevelMapping[logLevel], LogCategory.UiEngine, string.Format(message, args), null);
      }
    }

    private sealed class IxtalorLogHandler : IXTALOR.Log.ILogHandler {
      private static readonly XLog.Logger Logger =
          XLog.LogManager.Default.GetLogger("IxtalorLogHandler", LogCategory.Ixtalor);

      /// <summary>
      /// One-to-one mapping. Any other level value makes the lookup throw.
      /// </summary>
      private static readonly Dictionary<IxtalorLogLevel, XLogLevel> LogLevelMapping =
          new Dictionary<IxtalorLogLevel, XLogLevel> {
            { IxtalorLogLevel.Debug, XLogLevel.Debug },
            { IxtalorLogLevel.Info, XLogLevel.Info },
            { IxtalorLogLevel.Warning, XLogLevel.Warn },
            { IxtalorLogLevel.Error, XLogLevel.Error }
          };

      public void Log(IxtalorLogLevel logLevel, string tag, string message, Exception exception) {
        // The tag is put before the message with a pipe so IXTALOR output can be told apart by its
        // source.
        Logger.Log(LogLevelMapping[logLevel], tag + "|" + message, exception);
      }
    }
  }
}
