/*
 * Spaces out requests per RPC method. Each method name maps to a one-slot semaphore and a
 * next-allowed time. ThrottleAsync waits for the slot, sleeps until that time, and returns a
 * handle whose action sets the next time to now plus the interval and frees the slot. Callers must
 * dispose the handle when their request finishes; until then, other requests for the same method
 * stay queued.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using ApiCommunication.Network;
using Monosyne.Utils;

namespace BB.Features.Communication.Common.RequestConveyors
{
    internal class RequestsThrottler : IRequestsThrottler
    {
        private readonly object _sync;

        private readonly TimeSpan _throttleInterval;

        private readonly Dictionary<string, SynchronizationInfo> _synchronizationInfos;

        public RequestsThrottler(int throttleInterval)
        {
            _throttleInterval = TimeSpan.FromMilliseconds(throttleInterval);
            _sync = new object();
            _synchronizationInfos = new Dictionary<string, SynchronizationInfo>();
        }
        
        public async Task<IDisposable> ThrottleAsync(RpcAddress address)
        {
            var info = GetSynchronizationInfo(address);
            await info.Semaphore.WaitAsync();
            var time = Time.Now;
            // The default DateTime means the first request for a method never waits. With a 500 ms
            // interval and disposal at T, the next request waits until T+500.
            if (info.Time > time)
            {
                await Task.Delay(info.Time - time);
            }
            return new DisposableSource(() =>
                {
                    info.Time = Time.Now + _throttleInterval;
                    info.Semaphore.Release();
                });
        }

        private SynchronizationInfo GetSynchronizationInfo(RpcAddress address)
        {
            // The lock stops concurrent first calls for a method from creating two entries;
            // entries are never removed.
            lock (_sync)
            {
                SynchronizationInfo synchronizationInfo;
                if (_synchronizationInfos.TryGetValue(address.RpcMethod, out synchronizationInfo))
                {
                    return synchronizationInfo;
                }
                synchronizationInfo = new SynchronizationInfo();
                _synchronizationInfos[address.RpcMethod] = synchronizationInfo;
                return synchronizationInfo;
            }
        }

        private sealed class SynchronizationInfo
        {
            public readonly SemaphoreSlim Semaphore;

            public DateTime Time;

            public SynchronizationInfo()
            {
                Semaphore = new SemaphoreSlim(1);
            }
        }
    }
}
