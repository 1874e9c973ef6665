/*
 * Holds one set of four startup stage timings. It provides in-place arithmetic used to blend
 * several sets into averages, plus a per-stage check of how far one set strays from a median set.
 */
using System;
using System.Linq;

namespace BB.Features.DeviceTypeMetrics
{
    public class MeasurementData
    {
        public float StaticDataDeserialization;
        public float RemoteResourcesProcessing;
        public float RootScopeRegistration;
        public float MapSectionsCreation;

        public override string ToString()
        {
            return $"sd: {StaticDataDeserialization}, scope: {RootScopeRegistration}, res: {RemoteResourcesProcessing}, map: {MapSectionsCreation}.";
        }

        /// <summary>
        /// Add and Multiply change this instance and return it for chaining. Callers must not pass
        /// an object they still need unchanged as the receiver.
        /// </summary>
        public MeasurementData Add(MeasurementData other)
        {
            StaticDataDeserialization += other.StaticDataDeserialization;
            RemoteResourcesProcessing += other.RemoteResourcesProcessing;
            RootScopeRegistration += other.RootScopeRegistration;
            MapSectionsCreation += other.MapSectionsCreation;
            return this;
        }

        public MeasurementData Multiply(float multiplier)
        {
            StaticDataDeserialization *= multiplier;
            RemoteResourcesProcessing *= multiplier;
            RootScopeRegistration *= multiplier;
            MapSectionsCreation *= multiplier;
            return this;
        }

        /// <summary>
        /// All four stages have equal weight: timings of 10, 20, 30 and 40 give 25.
        /// </summary>
        public float Average()
        {
            return (StaticDataDeserialization + RemoteResourcesProcessing + RootScopeRegistration +
                    MapSectionsCreation) / 4f;
        }

        /// <summary>
        /// Returns the largest relative distance from the median over the four stages. A stage of
        /// 15 against a median of 10 gives |1.5 - 1| = 0.5. Each ratio divides by the matching
        /// median field.
        /// </summary>
        public float MaxDeviation(MeasurementData median)
        {
            return new[]
            {
                Math.Abs(StaticDataDeserialization / median.StaticDataDeserialization - 1f),
                Math.Abs(RemoteResourcesProcessing / median.RemoteResourcesProcessing - 1f),
                Math.Abs(RootScopeRegistration / median.RootScopeRegistration - 1f),
                Math.Abs(MapSectionsCreation / median.MapSectionsCreation - 1f),
            }.Max();
        }
    }
}
