/*
 * Records which feature ids have had an alert-spot impression, so each id is claimed at most once
 * until it is removed again.
 */
using System.Collections.Generic;

namespace BB.Features.FeaturedSystem.AlertSpot
{
    public class AlertSpotImpressionRepository : IAlertSpotImpressionRepository
    {
        #region Data members

        private readonly HashSet<ulong> Impressions = new HashSet<ulong>();

        #endregion

        #region Implementation of IAlertSpotImpressionRepository

        public bool TryAdd(ulong featureId)
        {
            // Returns true only for the first add of an id; a duplicate leaves the set unchanged
            // and returns false.
            if (!Impressions.Contains(featureId))
            {
                Impressions.Add(featureId);
                return true;
            }

            return false;
        }

        public bool TryRemove(ulong featureId)
        {
            // Returns false when the id was not present.
            return Impressions.Remove(featureId);
        }

        #endregion
    }
}
