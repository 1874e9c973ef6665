/*
 * Decorates the static-data storage facade. Every call is forwarded unchanged to the wrapped
 * instance, but LoadData is also timed. Its duration is raised on the aggregator as a
 * DeserializeResponse event named "Load cached staticData". Times are measured on
 * LoadingMonitoringTime's clock.
 */
using BB.Features.Communication.StaticData.Model;
using BB.Features.StaticDataCache;

namespace BB.Features.LoadingMonitoring
{
    public class LoadingMonitoringStaticDataStorageFacadeDecorator : IStaticDataStorageFacade
    {
        private readonly IStaticDataStorageFacade _instance;
        private readonly LoadingMonitoringEventAggregator _eventAggregator;
        
        public LoadingMonitoringStaticDataStorageFacadeDecorator(
            IStaticDataStorageFacade instance,
            LoadingMonitoringEventAggregator eventAggregator)
        {
            _instance = instance;
            _eventAggregator = eventAggregator;
        }

        public string LoadVersion()
        {
            return _instance.LoadVersion();
        }

        public string LoadLastModified()
        {
            return _instance.LoadLastModified();
        }

        public StaticDataDto LoadData()
        {
            // The start time is kept as an offset from the monitoring origin, so the event's start
            // lines up with other monitoring events.
            var startTime = LoadingMonitoringTime.SinceStart;
            try
            {
                return _instance.LoadData();
            }
            finally
            {
                // The event is raised in finally, so a LoadData that throws is still reported with
                // its elapsed time, and the exception still propagates.
                var duration = (LoadingMonitoringTime.SinceStart - startTime).TotalSeconds;
                var monitoringEvent = new LoadingMonitoringEvent(
                    "Load cached staticData",
                    LoadingMonitoringEventCategory.DeserializeResponse,
                    startTime.TotalSeconds,
                    duration
                );
                _eventAggregator.MonitoringEventFired.Raise(monitoringEvent);
            }
        }

        public void SaveData(StaticDataResponse staticDataResponse, string response, string lastModified)
        {
            _instance.SaveData(staticDataResponse, response, lastModified);
        }

        public void ValidateData()
        {
            _instance.ValidateData();
        }
    }
}
