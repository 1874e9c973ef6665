/*
 * Scores device performance from startup timings. The four Collect methods fill the current
 * measurement with normalized stage times, and ExecuteAsync validates that measurement, appends it
 * to a list kept in a settings property, and reports it as an event. Once the list reaches the
 * configured count, a measurement more than 50% off the median in any stage is removed and
 * collection continues. Otherwise the score is stored, turned into a device type and reported; the
 * score is the mean over the four stages of a blend of median and average. A stored
 * DeviceScoreCalculated flag then stops further scoring.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Map;
using BB.Features.Settings;
using BB.Utils;
using EventStream;
using XLog;

namespace BB.Features.DeviceTypeMetrics
{
    public class OperationsPerformanceCollector : IOperationsPerformanceCollector, IPostMapLoadCommand
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("OperationsPerformanceCollector");

        private readonly IEventStream _eventStream;
        private readonly ApplicationSettings _applicationSettings;
        private readonly DeviceTypeMetricsCachedSettings _metricsSettings;
        private readonly AmbientContext _ambientContext;
        private readonly SettingProperty<List<MeasurementData>> _measurementsProperty;
        /// <summary>
        /// This is replaced with a new object after each save, so a measurement already in the list
        /// is never touched by later Collect calls.
        /// </summary>
        private MeasurementData _currentMeasurement = new MeasurementData();

        public OperationsPerformanceCollector(IEventStream eventStream, ApplicationSettings applicationSettings,
            ApplicationSetttingsProvider settingsProvider, DeviceTypeMetricsCachedSettings metricsSettings, AmbientContext ambientContext)
        {
            _eventStream = eventStream;
            _applicationSettings = applicationSettings;
            _metricsSettings = metricsSettings;
            _ambientContext = ambientContext;
            // Changing this key makes the collector read and write a different stored list.
            _measurementsProperty =
                settingsProvider.GetOrCreateProperty("OperationsPerformanceCollector_measurementsProp",
                    new List<MeasurementData>());
            // A property that holds a null value is reset to an empty list, so later reads and
            // copies start from a real list.
            if (_measurementsProperty.HasValue && _measurementsProperty.Value == null)
            {
                _measurementsProperty.Value = new List<MeasurementData>();
            }
        }

        /// <summary>
        /// Each Collect method overwrites its stage rather than adding to it, scaled by that
        /// stage's factor: 200 ms with a factor of 0.5 stores 100. When metrics are disabled the
        /// stage keeps its old value, which is 0 on a fresh measurement.
        /// </summary>
        public void CollectStaticDataDeserialized(double elapsedMilliseconds)
        {
            if (_metricsSettings.Enabled)
            {
                _currentMeasurement.StaticDataDeserialization =
                    (float) (elapsedMilliseconds * _metricsSettings.StaticDataNormalizeFactor);
            }
        }

        public void CollectRemoteResourcesProcessed(double elapsedMilliseconds)
        {
            if (_metricsSettings.Enabled)
            {
                _currentMeasurement.RemoteResourcesProcessing =
                    (float) (elapsedMilliseconds * _metricsSettings.ResourcesNormalizeFactor);
            }
        }

        public void CollectRootScopeRegistered(double elapsedMilliseconds)
        {
            if (_metricsSettings.Enabled)
            {
                _currentMeasurement.RootScopeRegistration =
                    (float) (elapsedMilliseconds * _metricsSettings.ScopeNormalizeFactor);
            }
        }

        public void CollectMapSectionsCreated(double elapsedMilliseconds)
        {
            if (_metricsSettings.Enabled)
            {
                _currentMeasurement.MapSectionsCreation =
                    (float) (elapsedMilliseconds * _metricsSettings.SectionsNormalizeFactor);
            }
        }

        public Task ExecuteAsync(ControllerBase a)
        {
            // Once a score has been stored, every later call returns here while
            // DeviceScoreCalculated stays true.
            if (!_metricsSettings.Enabled || _applicationSettings.DeviceScoreCalculated.Value)
            {
                return Task.CompletedTask;
            }

            // An invalid measurement is logged and kept as the current one rather than reset, and
            // later Collect calls overwrite its stages.
            if (!MeasurementValid())
            {
                Log.Warn("Invalid measurement. " + _currentMeasurement, null);
                return Task.CompletedTask;
            }

            var measurementsCount = _metricsSettings.MeasurementsCount;
            // Saving happens only while the list is below the target. With the default of 3, the
            // third valid run triggers scoring. If the list is already at or above the target,
            // nothing is saved.
            if (MeasurementsCount < measurementsCount)
            {
                SaveMeasurement();
                // The event reads _currentMeasurement, so it must be sent before the reset on the
                // next line.
                InstrumentMeasurement();
                _currentMeasurement = new MeasurementData();

                if (MeasurementsCount >= measurementsCount)
                {
                    // Removing a measurement drops the count below the target again, so the next
                    // valid run refills the list and repeats the check before any score is stored.
                    if (CheckAndRemoveOutstandingMeasurement())
                    {
                        Log.Warn("Outstanding measurement found. " + _currentMeasurement, null);
                        return Task.CompletedTask;
                    }

                    // The flag is written before the score is computed and stored.
                    _applicationSettings.DeviceScoreCalculated.Value = true; 
                    var average = CalculateResultingMeasurement();
                    // For example, a blended measurement of 10, 20, 30 and 40 scores 25, which
                    // GetDeviceType then compares with the two thresholds.
                    var score = average.Average();
                    _applicationSettings.DeviceScore.Value = score;
                    _ambientContext.SetDeviceType(MeasurementHelper.GetDeviceType(score, _metricsSettings));
                    Log.Info($"Device score is [{score}].", null);
                    InstrumentAverage(average, score);
                }
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Reads never return null; a missing value yields a fresh empty list.
        /// </summary>
        private IReadOnlyList<MeasurementData> Measurements => _measurementsProperty.Value ?? new List<MeasurementData>();
        private int MeasurementsCount => Measurements.Count;

        /// <summary>
        /// At most one measurement is removed per call: the first one in list order that exceeds
        /// the limit.
        /// </summary>
        private bool CheckAndRemoveOutstandingMeasurement()
        {
            var median = CalculateMedian();
            foreach (var measurement in Measurements)
            {
                // A deviation of 0.5 means a stage more than 1.5 times the median or less than
                // half of it.
                if (measurement.MaxDeviation(median) > 0.5f)
                {
                    RemoveMeasurement(measurement);
                    return true;
                }
            }

            return false;
        }

        private void InstrumentAverage(MeasurementData measurement, float score)
        {
            // SendAsync is not awaited here, so the method continues without waiting for the send.
            _eventStream.SendAsync(GeneratedEvents.MEASUREMENT_AVERAGE((float) Time.SinceAppStart.TotalSeconds,
                measurement.StaticDataDeserialization, measurement.RemoteResourcesProcessing,
                measurement.RootScopeRegistration, measurement.MapSectionsCreation, score));
        }

        private void InstrumentMeasurement()
        {
            _eventStream.SendAsync(
                GeneratedEvents.MEASUREMENT((float) Time.SinceAppStart.TotalSeconds,
                    _currentMeasurement.StaticDataDeserialization,
                    _currentMeasurement.RemoteResourcesProcessing, _currentMeasurement.RootScopeRegistration,
                    _currentMeasurement.MapSectionsCreation));
        }

        /// <summary>
        /// Every stage must be above a tiny positive bound. A stage that was never collected, or
        /// was skipped because metrics were disabled, stays at 0 and makes the whole measurement
        /// invalid.
        /// </summary>
        private bool MeasurementValid()
        {
            return _currentMeasurement.StaticDataDeserialization > 0.000001 &&
                   _currentMeasurement.MapSectionsCreation > 0.000001 &&
                   _currentMeasurement.RootScopeRegistration > 0.000001 &&
                   _currentMeasurement.RemoteResourcesProcessing > 0.000001;
        }

        private MeasurementData CalculateResultingMeasurement()
        {
            var median = CalculateMedian();
            var average = CalculateAverage();
            // Add changes the median object, but CalculateMedian returned a fresh one, so no
            // stored data changes. Each stage becomes the mean of median and average: a median of
            // 10 and an average of 14 give 12.
            return median.Add(average).Multiply(0.5f);
        }

        private MeasurementData CalculateMedian()
        {
            return new MeasurementData
            {
                StaticDataDeserialization = GetMedian(Measurements.Select(m => m.StaticDataDeserialization).ToArray()),
                MapSectionsCreation = GetMedian(Measurements.Select(m => m.MapSectionsCreation).ToArray()),
                RootScopeRegistration = GetMedian(Measurements.Select(m => m.RootScopeRegistration).ToArray()),
                RemoteResourcesProcessing = GetMedian(Measurements.Select(m => m.RemoteResourcesProcessing).ToArray()),
            };
        }

        private MeasurementData CalculateAverage()
        {
            var averageMeasurement = new MeasurementData();
            Measurements.ForEach(m => { averageMeasurement.Add(m); });
            // This needs a non-empty list. It is only reached after the count has reached a target
            // greater than zero.
            averageMeasurement.Multiply(1f / MeasurementsCount);
            return averageMeasurement;
        }

        /// <summary>
        /// Sorts the array in place and takes the element at Length / 2. For three values that is
        /// the true middle. For an even count it is the upper middle: 4, 1, 3, 2 sorts to 1, 2, 3,
        /// 4 and returns 3.
        /// </summary>
        private static float GetMedian(float[] values)
        {
            Array.Sort(values);
            return values[values.Length / 2];
        }

        private void RemoveMeasurement(MeasurementData measurementData)
        {
            // Copies the list and assigns the copy back through the property setter instead of
            // editing the stored list in place.
            var list = new List<MeasurementData>(Measurements);
            // MeasurementData does not override Equals, so Remove matches by reference and removes
            // exactly the instance that was found.
            list.Remove(measurementData);
            _measurementsProperty.Value = list;
        }

        /// <summary>
        /// Appends to a copy and assigns it back through the setter, the same way RemoveMeasurement
        /// does.
        /// </summary>
        private void SaveMeasurement()
        {
            var list = new List<MeasurementData>(Measurements);
            list.Add(_currentMeasurement);
            _measurementsProperty.Value = list;
        }
    }
}
