/*
 * Keeps the current enabled flag codes and reports which codes were added or removed each time the
 * set is replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.FeatureFlags
{
    internal class FeatureFlagsHolder : IFeatureFlagsHolder
    {
        private string[] _featureFlags;

        public FeatureFlagsHolder()
        {
            _featureFlags = Array.Empty<string>();
        }
        
        public bool HasFeatureFlag(string featureFlag)
        {
            return _featureFlags.Contains(featureFlag);
        }

        /// <summary>
        /// Stores the given array itself, without copying it. Returns the symmetric difference:
        /// first the new codes that were absent before, then the old codes that are now gone, each
        /// listed once. For example, old [A,B] and new [B,C] returns [C,A]. Equal sets return an
        /// empty list.
        /// </summary>
        public IReadOnlyCollection<string> SetFeatureFlags(params string[] featureFlags)
        {
            var oldFeatureFlags = _featureFlags;
            _featureFlags = featureFlags;
            var changedFeatureFlags = new List<string>(featureFlags.Length + oldFeatureFlags.Length);

            void Collect(string[] primary, string[] secondary)
            {
                foreach (var featureFlag in primary)
                {
                    if (!changedFeatureFlags.Contains(featureFlag) && !secondary.Contains(featureFlag))
                        changedFeatureFlags.Add(featureFlag);
                }
            }

            Collect(featureFlags, oldFeatureFlags);
            Collect(oldFeatureFlags, featureFlags);
            
            return changedFeatureFlags;
        }
    }
}
