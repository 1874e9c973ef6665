/*
 * Collects the time spans of loading operations and reports how long at least one of them was
 * running. Those operations are controller creation and building, view creation, and API response
 * deserialization for trackable RPC methods. Each event carries only a duration, so a span is
 * rebuilt by treating the event's arrival time as the operation's end. GetDuration merges
 * overlapping spans so that parallel work is not counted twice. Start clears the recorded spans
 * and subscribes, while Stop only unsubscribes and leaves the spans readable.
 */
using System;
using System.Collections.Generic;
using BB.Features.Chef.Infrastructure.Communication;

namespace BB.Features.Chef.Infrastructure.Monitoring
{
    internal class ChefCpuLoadingOperationsDurationProvider : IChefCpuLoadingOperationsDurationProvider
    {
        private readonly ChefLoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;
        /// <summary>
        /// Rebuilt start and end of each operation reported since the last Start, kept in arrival
        /// order.
        /// </summary>
        private readonly List<(DateTime startTime, DateTime endTime)> _cpuLoadingOperations;

        private readonly IChefApi _chefApi;

        public ChefCpuLoadingOperationsDurationProvider(ChefLoadingMonitoringEventAggregator loadingMonitoringEventAggregator,
            IChefApi chefApi)
        {
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
            _chefApi = chefApi;

            _cpuLoadingOperations = new List<(DateTime startTime, DateTime endTime)>();
        }

        public float GetDuration()
        {
            // Splitting an array of intervals into subsets of overlapping intervals and then calculating total duration on these subsets.
            TimeSpan totalDuration = TimeSpan.Zero;
            // Both start at MinValue, so the first span always takes the else branch and adds a
            // zero-length group.
            DateTime currentStartTime = DateTime.MinValue;
            DateTime currentEndTime = DateTime.MinValue;

            // Sorting a copy leaves the recorded list in arrival order.
            List<(DateTime startTime, DateTime endTime)> operationsByStart =
                new List<(DateTime startTime, DateTime endTime)>(_cpuLoadingOperations);
            operationsByStart.Sort((a, b) => a.startTime.CompareTo(b.startTime));

            foreach ((DateTime operationStartTime, DateTime operationEndTime) in operationsByStart)
            {
                // Example: spans 0–2 s, 1–3 s and 5–6 s merge into 0–3 s and 5–6 s, giving 4 s
                // rather than the 5 s a plain sum would give.
                if (operationStartTime < currentEndTime)
                {
                    // The end is maximised, so a short operation nested in a longer one does not
                    // shorten the span.
                    if (operationEndTime > currentEndTime)
                    {
                        currentEndTime = operationEndTime;
                    }
                }
                else
                {
                    // A span starting exactly where the current group ends opens a new group, and
                    // the total comes out the same as if the two had merged.
                    totalDuration += currentEndTime - currentStartTime;
                    currentStartTime = operationStartTime;
                    currentEndTime = operationEndTime;
                }
            }

            // Adds the last open group, and with no spans recorded this adds zero, so GetDuration
            // returns 0.
            totalDuration += currentEndTime - currentStartTime;
            
            return (float)totalDuration.TotalSeconds;
        }

        public void Start()
        {
            _cpuLoadingOperations.Clear();

            SubscribeToEvents();
        }

        public void Stop()
        {
            UnsubscribeFromEvents();
        }

        private void SubscribeToEvents()
        {
            _loadingMonitoringEventAggregator.ControllerCreated.Subscribe(OnControllerCreated);
            _loadingMonitoringEventAggregator.ControllerBuilt.Subscribe(OnControllerBuilt);
            _loadingMonitoringEventAggregator.ViewCreated.Subscribe(OnViewCreated);
            _loadingMonitoringEventAggregator.ApiResponseDeserialized.Subscribe(OnApiResponseDeserialized);
        }

        private void UnsubscribeFromEvents()
        {
            _loadingMonitoringEventAggregator.ControllerCreated.Unsubscribe(OnControllerCreated);
            _loadingMonitoringEventAggregator.ControllerBuilt.Unsubscribe(OnControllerBuilt);
            _loadingMonitoringEventAggregator.ViewCreated.Unsubscribe(OnViewCreated);
            _loadingMonitoringEventAggregator.ApiResponseDeserialized.Unsubscribe(OnApiResponseDeserialized);
        }

        private void OnControllerCreated(TimeSpan duration)
        {
            AddOperationDuration(duration);
        }

        private void OnControllerBuilt(TimeSpan duration)
        {
            AddOperationDuration(duration);
        }

        private void OnViewCreated(TimeSpan duration)
        {
            AddOperationDuration(duration);
        }

        private void OnApiResponseDeserialized((string rpcMethod, TimeSpan duration) details)
        {
            string rpcMethod = details.rpcMethod;
            TimeSpan duration = details.duration;

            // Deserialization of untrackable RPC methods is left out, using the same filter as the
            // API request duration provider.
            if (_chefApi.CheckIfTrackableRpcMethod(rpcMethod))
            {
                AddOperationDuration(duration);
            }
        }

        private void AddOperationDuration(TimeSpan duration)
        {
            // Example: a 150 ms view creation reported at time T is stored as the span from T
            // minus 150 ms to T.
            DateTime now = Time.Now;
            DateTime start = now - duration;

            _cpuLoadingOperations.Add((start, now));
        }
    }
}
