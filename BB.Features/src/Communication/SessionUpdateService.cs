/*
 * Checks the server for updates, both on a repeating interval and on demand. Each completed
 * check-updates response first raises Updated, then goes to the feature-flag processor and to
 * every response processor. Start runs the interval loop, guarded by _isRunning under _sync, and
 * Stop cancels it; FireAndForget and RunOnceAsync each run one check. Every check holds a one-slot
 * semaphore, so checks never overlap. Callers can take that slot through LockAsync,
 * WaitUpdateAsync or LockThenTriggerAsync to hold off or trigger the next check. Dispose cancels a
 * shared token that ends pending waits and makes later checks return early.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication.Common;
using BB.Features.Communication.Common.Model;
using BB.Features.Communication.Health;
using BB.Features.Communication.User;
using BB.Features.Communication.User.Model;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeatureFlags;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Utils;
using BB.Utils;
using DynamicConfig;
using Monosyne.Utils;
using XLog;

namespace BB.Features.Communication
{
  public class SessionUpdateService : ISessionUpdateService, IDisposable
  {
    private static readonly Logger Log = LogManager.Default.GetLogger(nameof(SessionUpdateService));

    /// <summary>
    /// Read in seconds from the dynamic config key "session:update_interval", once at construction.
    /// </summary>
    private readonly TimeSpan _interval;
    private readonly IUserApi _userApi;
    private readonly ITaskService _taskService;
    private readonly IFeatureFlagsProcessor _featureFlagsProcessor;
    /// <summary>
    /// Guards _isRunning and the creation of the loop's token sources, so two Start calls cannot
    /// both begin a loop.
    /// </summary>
    private readonly object _sync = new object();
    private readonly ICheckUpdatesResponseProcessor[] _responseProcessors;
    private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
    private readonly IHealthApi _healthApi;
    private readonly IErrorHandler _errorHandler;
    private readonly ServerSession _serverSession;
    /// <summary>
    /// Initial count of one: every check and every outside lock holder compete for this single
    /// slot.
    /// </summary>
    private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);

    private readonly CancellationTokenSource _disposeCancellationTokenSource = new CancellationTokenSource();
    private CancellationTokenSource _cancellation;
    /// <summary>
    /// Cancelling this cuts the current interval wait short so the loop checks at once; it is
    /// replaced after each cancel because a cancelled source cannot be reused.
    /// </summary>
    private CancellationTokenSource _intervalCancellation;
    /// <summary>
    /// Sent with the next loop check, then reset to None after each loop check.
    /// </summary>
    private CheckUpdatesTriggerSource _updateTriggerSource;
    private bool _isRunning;

    public event Action<CheckUpdatesTriggerSource> Updated = _ => { };

    public SessionUpdateService(
      IDynamicConfig dynamicConfig,
      IUserApi userApi,
      ITaskService taskService,
      IFeatureFlagsProcessor featureFlagsProcessor,
      ICheckUpdatesResponseProcessor[] responseProcessors,
      Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
      IHealthApi healthApi,
      IErrorHandler errorHandler,
      ServerSession serverSession)
    {
      _interval = TimeSpan.FromSeconds(dynamicConfig.Get<int>("session:update_interval"));
      _userApi = userApi;
      _taskService = taskService;
      _responseProcessors = responseProcessors;
      _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
      _healthApi = healthApi;
      _errorHandler = errorHandler;
      _serverSession = serverSession;
      _featureFlagsProcessor = featureFlagsProcessor;
    }

    /// <summary>
    /// Returns to its caller at the first await; the loop then keeps running until Stop or the
    /// passed token cancels it.
    /// </summary>
    public async void Start(
      IViewContext viewContext,
      CancellationToken cancellationToken,
      CheckUpdatesTriggerSource triggerSource = CheckUpdatesTriggerSource.None,
      bool preDelay = false,
      bool checkServerCompromised = false)
    {
      Log.Trace(nameof (Start));
      // Set before the running check, so a call that finds the loop already running still changes
      // the trigger source of its next check.
      _updateTriggerSource = triggerSource;
      lock (_sync)
      {
        if (_isRunning)
        {
          Log.Trace("Update process is already running.");
          return;
        }

        _isRunning = true;
        _cancellation = new CancellationTokenSource();
        _intervalCancellation = new CancellationTokenSource();
      }

      // The loop ends when either Stop cancels _cancellation or the caller's token is cancelled.
      var linkedCancellationToken =
        CancellationTokenSource.CreateLinkedTokenSource(_cancellation.Token, cancellationToken).Token;

      // With preDelay the first check waits one full interval instead of running at once.
      if (preDelay)
        await DelayAsync(linkedCancellationToken);

      while (!linkedCancellationToken.IsCancellationRequested)
      {
        await UpdateAsync(linkedCancellationToken, checkServerCompromised);
        // Only the first loop check, or one woken by LockThenTriggerAsync, carries a trigger
        // source; later ones send None.
        _updateTriggerSource = CheckUpdatesTriggerSource.None;
        await DelayAsync(linkedCancellationToken);
      }
    }

    public async void FireAndForget(CheckUpdatesTriggerSource triggerSource = CheckUpdatesTriggerSource.None)
    {
      Log.Trace(nameof (FireAndForget));
      Log.Info("Checking for updates...");
      // If disposal cancels this wait, LockAsync hands back a lock that holds nothing, so the
      // check below keeps the request from running without the semaphore.
      using (await LockAsync(_disposeCancellationTokenSource.Token))
      {
        if (_disposeCancellationTokenSource.IsCancellationRequested)
          return;

        // Unlike the loop, this uses the IgnoreIfRecoverableException strategy and sends the
        // triggerSource argument rather than _updateTriggerSource.
        var checkUpdatesResponse = await _executionStrategyBuilderFactory()
          .IgnoreIfRecoverableException(Errors.CheckUpdatesError, $"randomSeed: {_serverSession.RandomSeed};")
          .Build<CheckUpdatesResponse>()
          .ExecuteAsync(() => _userApi.CheckUpdatesAsync(triggerSource), _disposeCancellationTokenSource.Token);
        
        if (checkUpdatesResponse.IsCompleted)
        {
          Process(checkUpdatesResponse.Result, triggerSource);
        }
        else
        {
          if (_disposeCancellationTokenSource.IsCancellationRequested)
            Log.Info("SessionUpdateService was disposed");
          else
            Log.Error("Failed to check for updates!");
        }
      }
    }

    public Task RunOnceAsync(IViewContext viewContext, CancellationToken cancellationToken)
    {
      Log.Trace(nameof (RunOnceAsync));
      // One check with the current _updateTriggerSource and without the server health probe.
      return UpdateAsync(cancellationToken);
    }

    /// <summary>
    /// Takes and at once releases the slot, so the task completes only after any check in flight
    /// has finished.
    /// </summary>
    public async Task WaitUpdateAsync()
    {
      (await LockAsync(CancellationToken.None)).Dispose();
    }

    /// <summary>
    /// The slot is held until the returned handle is disposed. Disposing sets the trigger source,
    /// wakes the loop from its delay, and releases the slot last, so the woken check already sees
    /// the new source.
    /// </summary>
    public async Task<IDisposable> LockThenTriggerAsync(CheckUpdatesTriggerSource triggerSource)
    {
      var disposableSource = await LockAsync(CancellationToken.None);
      return new DisposableSource(() =>
      {
        _updateTriggerSource = triggerSource;
        // Null only if Start has never run.
        _intervalCancellation?.Cancel();
        _intervalCancellation = new CancellationTokenSource();
        disposableSource.Dispose();
      });
    }

    public Task<IDisposable> LockAsync()
    {
      return LockAsync(CancellationToken.None);
    }

    public void Stop()
    {
      Log.Trace(nameof (Stop));
      lock (_sync)
      {
        if (!_isRunning)
        {
          Log.Trace("Update process is already stopped.");
          return;
        }

        // Only the loop's own source is cancelled; a later Start creates fresh sources and can run
        // again.
        _cancellation.Cancel();
        _isRunning = false;
      }
    }

    private void Process(CheckUpdatesResponse checkUpdatesResponse, CheckUpdatesTriggerSource triggerSource)
    {
      Updated(triggerSource);
      _featureFlagsProcessor.Process(checkUpdatesResponse.client_feature_state);
      // Processors run in array order, after the feature flags are applied.
      _responseProcessors.ForEach (p => p.Process(checkUpdatesResponse));
    }

    public void Dispose()
    {
      _disposeCancellationTokenSource.Cancel();
    }
    
    /// <summary>
    /// On cancellation this returns a handle that releases nothing, so using blocks stay balanced;
    /// callers must then check cancellation themselves, since they do not hold the semaphore.
    /// </summary>
    private async Task<IDisposable> LockAsync(CancellationToken cancellationToken)
    {
      try
      {
        await _semaphore.WaitAsync(cancellationToken);

        return new DisposableSource(() => _semaphore.Release());
      }
      catch (OperationCanceledException)
      {
        return new DisposableSource(() => {});
      }
    }

    /// <summary>
    /// Linking with the dispose token lets Dispose abort both the lock wait and the request.
    /// </summary>
    private async Task UpdateAsync(CancellationToken cancellationToken, bool checkServerCompromised = false)
    {
      Log.Info("Checking for updates...");
      using (var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(
        cancellationToken, _disposeCancellationTokenSource.Token))
      {
        using (await LockAsync(linkedTokenSource.Token))
        {
          if (_disposeCancellationTokenSource.IsCancellationRequested)
            return;

          var checkUpdatesResponse = await _executionStrategyBuilderFactory()
            .ForSilentRequest(15900, $"randomSeed: {_serverSession.RandomSeed};")
            .Build<CheckUpdatesResponse>()
            .ExecuteAsync(() => _userApi.CheckUpdatesAsync(_updateTriggerSource), linkedTokenSource.Token);
          
          if (checkUpdatesResponse.IsCompleted)
          {
            Process(checkUpdatesResponse.Result, _updateTriggerSource);
            return;
          }

          // Cancellation is not treated as failure; only a failed request under a live token is
          // logged and may lead to the health probe.
          if(!linkedTokenSource.IsCancellationRequested)
          {
            Log.Error("Failed to check for updates!");
            if (checkServerCompromised)
              await CheckIsServerCompromisedAsync();
          }
        }
      }
    }

    /// <summary>
    /// A failed update check followed by a health ping answering 200 OK is reported as
    /// MessagingServerCompromised; any other status reports nothing.
    /// </summary>
    private async Task CheckIsServerCompromisedAsync()
    {
      var healthResponse = await _healthApi.PingAsync();
      if (healthResponse.HttpResponse.StatusCode == HttpStatusCode.OK)
      {
        _errorHandler.Handle(new ReportableError(Errors.MessagingServerCompromised));
      }
    }

    /// <summary>
    /// Swallows cancellation, so both Stop and LockThenTriggerAsync just end the wait and the loop
    /// condition decides whether to continue.
    /// </summary>
    private async Task DelayAsync(CancellationToken cancellationToken)
    {
      try
      {
        // _intervalCancellation is read on each call, so a source replaced by LockThenTriggerAsync
        // governs the next delay.
        using (var delayCancellation = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken,
          _intervalCancellation.Token))
        {
          await _taskService.DelayAsync(_interval, delayCancellation.Token);
        }
      }
      catch (OperationCanceledException)
      {
      }
    }
  }
}
