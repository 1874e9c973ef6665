/*
 * Reports piggy analytics. The open event goes through the instrumentation facade as a custom
 * event. Tutorial, close and break impressions go to the piggy API. Each API call builds a fresh
 * silent-request execution strategy from the injected factory, with its own numeric code, and runs
 * the call through it.
 */
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.ErrorHandling;
using BB.Features.Piggy.Common.Communication;
using BB.Features.Piggy.Common.Data;
using Core;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Piggy.Common
{
	internal class PiggyAnalytics : IPiggyAnalytics
	{
		private readonly IPiggyApi _piggyApi;
		private readonly IGameInstrumentationFacade _instrumentationFacade;
		private readonly Func<INetworkExecutionStrategyBuilder> _strategyBuilderFactory;

		public PiggyAnalytics(IPiggyApi piggyApi, IGameInstrumentationFacade instrumentationFacade, Func<INetworkExecutionStrategyBuilder> strategyBuilderFactory)
		{
			_piggyApi = piggyApi;
			_instrumentationFacade = instrumentationFacade;
			_strategyBuilderFactory = strategyBuilderFactory;
		}

		public void ReportPiggyOpen(PiggySource source)
		{
			// The source is sent as its enum name in lower case, alongside the fixed action
			// piggy_open.
			Dictionary<string, object> parameters = new Dictionary<string, object>
			{
				{"action", "piggy_open"},
				{ "source", source.ToString().ToLowerInvariant() }
			};
			_instrumentationFacade.SendCustomEvent("piggy", parameters);
		}

		/// <summary>
		/// Fire-and-forget: the caller gets no task to await or observe, and the request runs with
		/// CancellationToken.None, so it cannot be cancelled.
		/// </summary>
		public async void ReportPiggyTutorial()
		{
			await _strategyBuilderFactory().ForSilentRequest(70006).Build().ExecuteAsync(() => _piggyApi.SendTutorialImpressionAsync(), CancellationToken.None);
		}

		public Task<IOperationResult> ReportPiggyCloseAsync(CancellationToken token)
		{
			return _strategyBuilderFactory().ForSilentRequest(70007).Build().ExecuteAsync(() => _piggyApi.SendCloseImpressionAsync(), token);
		}

		public Task<IOperationResult> ReportPiggyBreakAsync(CancellationToken token)
		{
			// Breaking the piggy is reported as a purchase impression.
			return _strategyBuilderFactory().ForSilentRequest(70008).Build().ExecuteAsync(() => _piggyApi.SendPurchaseImpressionAsync(), token);
		}
	}
}
