/*
 * Starts first-view instrumentation from an aggregator event. The constructor subscribes
 * OnFirstViewDisplayed to FirstViewDisplayed. On its first call the handler unsubscribes itself,
 * then creates an API through the factory and starts InstrumentateAsync without awaiting it.
 * Dispose also unsubscribes, so disposing before the event fires means no report is started.
 */
using System;
using BB.Features.Communication.FirstViewDisplayedInstrumentation.Api;
using BB.Features.Composition.Infra;
using Core.Utils;

namespace BB.Features.Communication.FirstViewDisplayedInstrumentation
{
  sealed class FirstViewDisplayedReporter : IRootScopeInitializer, IDisposable
  {
    private readonly Func<IFirstViewDisplayedInstrumentationApi> _firstViewDisplayedApiFactory;
    private readonly InstrumentationEventAggregator _instrumentationEventAggregator;

    public FirstViewDisplayedReporter(
      
  Func<IFirstViewDisplayedInstrumentationApi> firstViewDisplayedApiFactory,
             InstrumentationEventAggregator instrumentationEventAggregator)
    {
      _firstViewDisplayedApiFactory = firstViewDisplayedApiFactory;
      _instrumentationEventAggregator = instrumentationEventAggregator;
      _instrumentationEventAggregator.FirstViewDisplayed.Subscribe(OnFirstViewDisplayed);
    }

    public void Dispose()
    {
      _instrumentationEventAggregator.FirstViewDisplayed.Unsubscribe(OnFirstViewDisplayed);
    }

    private void OnFirstViewDisplayed()
    {
      _instrumentationEventAggregator.FirstViewDisplayed.Unsubscribe(OnFirstViewDisplayed);
      // The task is not awaited, and CancellationToken.None means it cannot be cancelled from
      // here.
      _firstViewDisplayedApiFactory().InstrumentateAsync(System.Threading.CancellationToken.None).AvoidUnobserved();
    }
  }
}
