/*
 * Times task-graph nodes while loading is monitored. Track hooks each node's start and finish. A
 * start stores the node's time since origin in a dictionary, and a finish removes it and raises a
 * TaskNode event with that start and the elapsed duration. The observer is active only if the
 * context is monitored when it is constructed, and, when a task-graph list is set, only if its key
 * is in that list. LoadingFinished switches it off for good and drops any pending start times.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Infra;
using BB.Utils;
using Core.Utils;
using Core.Utils.TasksGraph;

namespace BB.Features.LoadingMonitoring
{
    public class LoadingMonitoringTaskNodeExecutionObserver : ITaskNodeExecutionObserver
    {
        private readonly LoadingMonitoringEventAggregator _eventAggregator;
        private readonly ConcurrentDictionary<TaskNode, System.TimeSpan> _taskNodesStartTime = new ConcurrentDictionary<TaskNode, System.TimeSpan>();
        private bool _enabled;

        public LoadingMonitoringTaskNodeExecutionObserver(
            LoadingMonitoringEventAggregator eventAggregator, 
            string key,
            ILoadingMonitoringContext monitoringContext)
        {
            _eventAggregator = eventAggregator;
            _enabled = monitoringContext.Monitored;
            // A null MonitoredTaskGraphs means every key is observed.
            if (_enabled && monitoringContext.MonitoredTaskGraphs != null && !monitoringContext.MonitoredTaskGraphs.Contains(key))
            {
                _enabled = false;
            }
            if (_enabled)
            {
                _eventAggregator.LoadingFinished.Subscribe(OnLoadingFinished);
            }
        }
        
        public void Track(IEnumerable<TaskNode> nodes)
        {
            // Nodes passed while disabled are never hooked, even if monitoring would later be on.
            if (!_enabled) return;
            foreach (var node in nodes)
            {
                // The handlers are never detached; after loading finishes they stay attached but
                // return early.
                node.ExecutionStarted += () => NodeExecutionStarted(node);
                node.ExecutionFinished += () => NodeExecutionFinished(node);
            }
        }

        private void NodeExecutionStarted(TaskNode node)
        {
            if (!_enabled) return;
            // TryAdd keeps the first start if a node reports starting twice before finishing.
            _taskNodesStartTime.TryAdd(node, LoadingMonitoringTime.SinceStart);
        }

        private void NodeExecutionFinished(TaskNode node)
        {
            if (!_enabled) return;
            // A finish with no recorded start, for example one after the start times were cleared,
            // raises nothing.
            if (_taskNodesStartTime.TryRemove(node, out var taskNodeStartTime))
            {
                var taskNodeDuration = LoadingMonitoringTime.SinceStart - taskNodeStartTime;

                var monitoringEvent = new LoadingMonitoringEvent(
                    $"TaskNode: {node.NodeData.Name}",
                    LoadingMonitoringEventCategory.TaskNode,
                    taskNodeStartTime.TotalSeconds,
                    taskNodeDuration.TotalSeconds);

                _eventAggregator.MonitoringEventFired.Raise(monitoringEvent);
            }
        }

        private void OnLoadingFinished(string _)
        {
            _eventAggregator.LoadingFinished.Unsubscribe(OnLoadingFinished);
            // The flag is cleared before the dictionary, so handlers called later return instead
            // of adding new entries.
            _enabled = false;
            _taskNodesStartTime.Clear();
        }
    }
}
