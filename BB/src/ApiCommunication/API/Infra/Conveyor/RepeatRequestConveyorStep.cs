/*
 * Wraps a request delegate and, when the params allow retries, calls it again after a
 * NoResponseException, spacing attempts by the slots in MinimalResponseTimesInMs. Success returns
 * at once, and any other exception returns the response as it stands. Between attempts the step
 * sleeps out the rest of the slot, or polls the network monitor while offline so that a reconnect
 * can shorten the wait.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using ApiCommunication.Network;
using Core;
using Telrania.Http.Exceptions;
using Core.Network;
using Core.Http;
using Core.Utils;

namespace ApiCommunication.API.Infra.Conveyor
{
    /// <summary>
    /// Re-sends request to proper endpoint as many times as needed to achieve successful result
    /// according to values accessible from httpSettings argument.
    /// Set httpSettings.MinimalResponseTimesInMs properly
    /// </summary>
    public class RepeatRequestConveyorStep : IRequestConveyorStep
    {
        private readonly IClientHttpSettings _httpSettings;
        private readonly INetworkStatusMonitor _networkMonitor;

        public RepeatRequestConveyorStep(IClientHttpSettings httpSettings, INetworkStatusMonitor networkMonitor)
        {
            _httpSettings = httpSettings;
            _networkMonitor = networkMonitor;
        }

        public async Task<ApiResponse<T>> ProcessAsync<T>(
            Func<Task<ApiResponse<T>>> func,
            RequestExecutionParams reqParams
        )
        {
            if (!reqParams.IsRetryAllowed)
            {
                return await func();
            }

            int trialNo = 0;
            // One attempt per slot plus a final one: slots {1000, 2000} allow three attempts, and
            // an empty array allows one.
            int maxNumberOfRetries = _httpSettings.MinimalResponseTimesInMs.Length + 1;
            while (true)
            {
                trialNo++;
                // Restarted on every attempt, so it measures that attempt alone against its slot.
                var totalProcessingTime = Stopwatch.StartNew();
                ApiResponse<T> response = null;
                try
                {
                    response = await func(); // response already logged in MakeSafeRequestInternalAsync.
                    response.EnsureSuccess();
                    return response;
                }
                catch (NoResponseException)
                {
                    // On the last attempt the failed response is returned rather than retried,
                    // which also keeps trialNo - 1 below the array length at the lookup below.
                    if (trialNo >= maxNumberOfRetries)
                        return response;
                }
                catch (Exception)
                {
                    return response;
                }

                var minimalTimeSlice = _httpSettings.MinimalResponseTimesInMs[trialNo - 1];
                // The wait fills the rest of the slot: a 1000 ms slot and a 300 ms attempt give
                // 700 ms, and an attempt longer than its slot gives 0, so the retry starts at
                // once.
                var delay = Math.Max(minimalTimeSlice - (int)totalProcessingTime.ElapsedMilliseconds, 0);
                if (delay > 0)
                {
                    if (_networkMonitor.Status.IsConnected)
                    {
                        await Task.Delay(delay);
                    }
                    else
                    {
                        // While offline, the wait polls every NetworkCheckIntervalMs and ends once
                        // the network is connected or the slot has elapsed, whichever comes first.
                        while (!_networkMonitor.Status.IsConnected && totalProcessingTime.ElapsedMilliseconds < minimalTimeSlice)
                        {
                            await Task.Delay(_httpSettings.NetworkCheckIntervalMs);
                        }
                    }
                }
                response = null;
            }
        }
    }
}
