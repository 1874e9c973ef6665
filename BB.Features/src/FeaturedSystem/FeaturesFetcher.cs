/*
 * Reads features through a fresh query from the injected factory for each call, usually with the
 * configured ignore lists applied. Each result is turned into an array, so the query runs once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;

namespace BB.Features.FeaturedSystem
{
    internal class FeaturesFetcher : IFeaturesFetcher
    {
        private readonly Func<IFeaturedSystemQuery> _queryFactory;
        private readonly IFeaturesFetchingSettings _featuresFetchingSettings;

        public FeaturesFetcher(Func<IFeaturedSystemQuery> queryFactory, IFeaturesFetchingSettings featuresFetchingSettings)
        {
            _queryFactory = queryFactory;
            _featuresFetchingSettings = featuresFetchingSettings;
        }

        public FeatureModel Fetch(ulong featureId)
        {
            // Applies the ignore lists, so an ignored id yields null just as an unknown one does.
            return CreateQuery(true).ById(featureId).Execute().ToArray().FirstOrDefault();
        }

        /// <summary>
        /// Unlike the other fetches, this leaves the ignore lists off unless asked for.
        /// </summary>
        public IEnumerable<FeatureModel> FetchAll(bool enableExcludeSettings = false) => CreateQuery(enableExcludeSettings).Execute().ToArray();

        public IEnumerable<FeatureModel> Fetch(TriggeringParams parameters)
        {
            // The triggers are copied to an array before the query receives them.
            var triggers = parameters.Triggers.ToArray();

            // The filter calls below discard their return values, so they depend on the query
            // changing itself in place.
            var query = CreateQuery().ByEvents(triggers);

            // Null filter lists and false flags add no step to the query.
            if (parameters.FeatureTypes != null)
            {
                query.ByTypes(parameters.FeatureTypes);
            }

            if (parameters.FeatureSubTypes != null)
            {
                query.BySubTypes(parameters.FeatureSubTypes);
            }

            if (parameters.FeaturesIds != null)
            {
                query.ByIds(parameters.FeaturesIds);
            }

            if (parameters.ActiveOnly)
            {
                query.CheckActive();
            }

            if (parameters.OrderByLastModified)
            {
                query.OrderByLastModified();
            }

            if (parameters.GetSingle)
            {
                query.Take(1);
            }

            LogQueryCall(parameters);

            return query.Execute().ToArray();
        }

        /// <summary>
        /// Excludes ignored ids and triggers by default; passing false returns the bare query.
        /// </summary>
        private IFeaturedSystemQuery CreateQuery(bool enableExcludeSettings = true)
        {
            var query = _queryFactory();

            return enableExcludeSettings
                ? query.ExceptIds(_featuresFetchingSettings.IgnoredFeatureIds)
                    .ExceptTriggers(_featuresFetchingSettings.IgnoredFeatureTriggers)
                : query;
        }

        private static void LogQueryCall(TriggeringParams parameters)
        {
            // Null lists are logged as "n/a"; triggers A and B are logged as "A,B".
            var triggers = parameters.Triggers != null ? string.Join(",", parameters.Triggers) : "n/a";
            var types = parameters.FeatureTypes != null ? string.Join(",", parameters.FeatureTypes) : "n/a";
            var subTypes = parameters.FeatureSubTypes != null ? string.Join(",", parameters.FeatureSubTypes) : "n/a";

            Log.Trace($"Fetching features (triggers: {triggers}, features: {types}, sub-types: {subTypes}, single: {parameters.GetSingle}, active: {parameters.ActiveOnly})");
        }


        /// <summary>
        /// Shared by all instances and used only for the trace line above.
        /// </summary>
        private static readonly XLog.Logger Log = FeaturedSystemFeature.GetLogger(nameof(FeaturesFetcher));
    }
}
