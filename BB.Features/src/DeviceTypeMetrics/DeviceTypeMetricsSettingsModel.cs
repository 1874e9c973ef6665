/*
 * Holds the device metrics settings as mutable public fields, with value equality over all eight
 * of them. Two models built from the same config values therefore compare equal, and the hash code
 * is built from the same eight fields so that it agrees with Equals.
 */
using System;

namespace BB.Features.DeviceTypeMetrics
{
    public class DeviceTypeMetricsSettingsModel : IEquatable<DeviceTypeMetricsSettingsModel>
    {
        public bool Enabled;
        public int MeasurementsCount;
        public float ResourcesNormalizeFactor;
        public float ScopeNormalizeFactor;
        public float SectionsNormalizeFactor;
        public float StaticDataNormalizeFactor;
        public float HighDeviceMaximumTime;
        public float MediumDeviceMaximumTime;

        /// <summary>
        /// The typed overload compares every field. The float fields go through float.Equals,
        /// which, unlike ==, treats two NaN values as equal.
        /// </summary>
        public bool Equals(DeviceTypeMetricsSettingsModel other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Enabled == other.Enabled 
                   && MeasurementsCount == other.MeasurementsCount 
                   && ResourcesNormalizeFactor.Equals(other.ResourcesNormalizeFactor) 
                   && ScopeNormalizeFactor.Equals(other.ScopeNormalizeFactor) 
                   && SectionsNormalizeFactor.Equals(other.SectionsNormalizeFactor)
                   && StaticDataNormalizeFactor.Equals(other.StaticDataNormalizeFactor)
                   && HighDeviceMaximumTime.Equals(other.HighDeviceMaximumTime)
                   && MediumDeviceMaximumTime.Equals(other.MediumDeviceMaximumTime);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // This requires the exact same runtime type, so an instance of a derived class never
            // equals a base instance even when all fields match.
            return obj.GetType() == GetType() && Equals((DeviceTypeMetricsSettingsModel) obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-by-397 chain wrap around on overflow instead of throwing
            // when the build uses checked arithmetic.
            unchecked
            {
                var hashCode = Enabled.GetHashCode();
                // MeasurementsCount is an int, so it is XORed in directly; the other fields
                // contribute their own hash codes. Changing a field after the model is stored as a
                // key in a hashed collection changes its hash.
                hashCode = (hashCode * 397) ^ MeasurementsCount;
                hashCode = (hashCode * 397) ^ ResourcesNormalizeFactor.GetHashCode();
                hashCode = (hashCode * 397) ^ ScopeNormalizeFactor.GetHashCode();
                hashCode = (hashCode * 397) ^ SectionsNormalizeFactor.GetHashCode();
                hashCode = (hashCode * 397) ^ StaticDataNormalizeFactor.GetHashCode();
                hashCode = (hashCode * 397) ^ HighDeviceMaximumTime.GetHashCode();
                hashCode = (hashCode * 397) ^ MediumDeviceMaximumTime.GetHashCode();
                return hashCode;
            }
        }
    }
}
