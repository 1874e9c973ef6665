/*
 * Reports the name of a shown tip to the server without waiting for it. Each call runs through an
 * execution strategy built once to ignore AppException, and the returned task is passed to
 * AvoidUnobserved instead of being awaited.
 */
using BB.Bingo.RoomModules.WaitRackTips.Common.Communication.Api;
using BB.Execution;
using BB.Features.ErrorHandling;
using Core;
using Core.Utils;
using static System.Threading.CancellationToken;

namespace BB.Bingo.RoomModules.WaitRackTips.Common.Communication.Services
{
	internal class WaitRackTipsCommunicationService : IWaitRackTipsCommunicationService
	{
		private readonly IWaitRackTipsApi _api;
		private readonly IExecutionStrategy _strategy;

		public WaitRackTipsCommunicationService(IWaitRackTipsApi api, INetworkExecutionStrategyBuilder builder)
		{
			_api = api;
			_strategy = builder.IgnoreIf<AppException>().Build();
		}

		public void SendTipName(string name)
		{
			_strategy.ExecuteAsync(() => _api.SendTipNameAsync(name), None).AvoidUnobserved();
		}
	}
}
