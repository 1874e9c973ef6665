/*
 * Sends one error report string to the error/log web RPC through the injected conveyor, attaching
 * a signature of the report and the client version, and returns the server's ErrorResponse.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.Communication.Common;
using BB.Features.Communication.Utils;
using BB.Features.ErrorHandling.ErrorReporter.Dto;
using BB.Networking;
using Core.Http;

namespace BB.Features.ErrorHandling.ErrorReporter.Communication
{
	internal class ErrorReporterApi : IErrorReporterApi
	{
		static readonly RpcAddress ErrorReportRpc = new RpcAddress(new ServerCommunicator(), "error/log", RequestPlacement.Web).WithExpectNullData();

		private readonly IRequestConveyor _conveyor;
		private readonly ISigner _signer;
		private readonly IServerSettings _serverSettings;

		public ErrorReporterApi(IRequestConveyor conveyor, ISigner signer, IServerSettings serverSettings)
		{
			_conveyor = conveyor;
			_signer = signer;
			_serverSettings = serverSettings;
		}

		public async Task<ErrorResponse> ReportErrorAsync(string report)
		{
			// The request goes to the conveyor as a factory, not as an object. sig is computed
			// over the exact payload string, so the two must stay the same text.
			Func<object> createRequest = () => new ErrorRequest
			{
				sig = _signer.Sign(report),
				payload = report,
				clientVersion = DeviceInfoExtensions.GetClientVersionForServer(_serverSettings).ToString()
			};

			// No cancellation token is passed, so the call can't be cancelled from here;
			// ConfigureAwait(false) lets the continuation run off the caller's context.
			var response = await _conveyor.MakeRequestAsync<ErrorResponse>(ErrorReportRpc, createRequest, new RequestExecutionParams(false), default(CancellationToken)).ConfigureAwait(false);
			return response;
		}
	}
}
