/*
 * Unwraps a ServerResponse envelope into a UniformResponse. The delegate is asked for
 * ServerResponse<T>, and a missing envelope or payload throws InvalidResponseException. When a
 * timestamp is present, the server clock is adjusted and the time is pushed into data that
 * implements INeedTimestamp.
 */
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.Exceptions;
using ApiCommunication.Network;
using BB.Features.Communication.Common.Model;
using BB.MonosyneExt;
using System;

namespace BB.Features.Communication
{
	public class ServerCommunicator : IServerCommunicator
	{
		public UniformResponse<T> ProcessResponse<T>(Func<Type, object> responseDataDelegate)
		{
			ServerResponse<T> responseWithPayload = (ServerResponse<T>)responseDataDelegate(typeof(ServerResponse<T>));
			if (responseWithPayload == null || responseWithPayload.payload == null)
			{
				throw new InvalidResponseException("Response object or payload is null");
			}

			// Runs for error responses too, because it comes before the status check.
			if (responseWithPayload.payload.timestamp != null)
			{
				DateTime serverDateTime = ((long)responseWithPayload.payload.timestamp).ToDateTime();

				ServerTime.AdjustTime(serverDateTime);

				var queryResult = responseWithPayload.payload.data as INeedTimestamp;
				if (queryResult != null)
				{
					queryResult.Timestamp = serverDateTime;
				}
			}

			// Any code other than 200 keeps the data together with both the response code and the
			// server code; a 200 returns only the data.
			if (responseWithPayload.payload.response_code != 200)
			{
				return new UniformResponse<T>(
					responseWithPayload.payload.data,
					responseWithPayload.payload.response_code,
					responseWithPayload.payload.server_code);
			}
			return new UniformResponse<T>(responseWithPayload.payload.data);
		}
	}
}
