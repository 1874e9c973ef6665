/*
 * Holds the filters for a feature triggering query, plus a fluent builder that assembles them. The
 * builder starts from a list of event triggers and collects optional feature types, sub-types and
 * ids, along with three flags that default to false. Build then copies the trigger list into an
 * array for the params object.
 */
using System.Linq;
using BB.Features.FeaturedSystem.Features;

namespace BB.Features.FeaturedSystem.Triggering
{
	public class TriggeringParams
	{
		public readonly ulong[] FeaturesIds;
		public readonly EventTrigger[] Triggers;
		public readonly FeatureType[] FeatureTypes;
		public readonly FeatureSubType[] FeatureSubTypes;
		public readonly bool GetSingle;
		public readonly bool ActiveOnly;
		public readonly bool OrderByLastModified;

		public TriggeringParams
		(
			EventTrigger[] triggers,
			FeatureType[] featureTypes,
			FeatureSubType[] featureSubTypes,
			ulong[] featuresIds,
			bool getSingle,
			bool activeOnly,
			bool orderByLastModified
		)
		{
			Triggers = triggers;
			FeatureTypes = featureTypes;
			FeatureSubTypes = featureSubTypes;
			FeaturesIds = featuresIds;
			GetSingle = getSingle;
			ActiveOnly = activeOnly;
			OrderByLastModified = orderByLastModified;
		}

		public override string ToString()
		{
			// Null arrays print as n/a, e.g. null triggers and types A and B give "triggers: n/a,
			// features: A,B"; feature ids are not part of the text.
			var triggersInfo = Triggers != null ? string.Join(",", Triggers) : "n/a";
			var featureTypesInfo = FeatureTypes != null ? string.Join(",", FeatureTypes) : "n/a";
			var featureSubTypesInfo = FeatureSubTypes != null ? string.Join(",", FeatureSubTypes) : "n/a";

			return
				$"[triggers: {triggersInfo}, features: {featureTypesInfo}, sub-types: {featureSubTypesInfo}, single: {GetSingle}, active: {ActiveOnly}, order by last modified: {OrderByLastModified}]";
		}
	}

	public class TriggeringParamsBuilder
	{
		/// <summary>
		/// Public and mutable, so callers can add triggers after construction. Build takes a copy,
		/// so later changes do not reach params that were already built.
		/// </summary>
		public readonly System.Collections.Generic.List<EventTrigger> Triggers;

		private FeatureType[] _featureTypes;
		private FeatureSubType[] _featureSubTypes;
		private ulong[] _featuresIds;
		private bool _getSingle;
		private bool _activeOnly;
		private bool _orderByLastModified;

		public TriggeringParamsBuilder(params EventTrigger[] triggers)
		{
			// Called with no arguments, params gives an empty array, so the list starts empty.
			Triggers = triggers.ToList();
		}

		public TriggeringParamsBuilder WithFeatureTypes(params FeatureType[] featureTypes)
		{
			_featureTypes = featureTypes;
			return this;
		}

		public TriggeringParamsBuilder WithFeatureSubTypes(params FeatureSubType[] featureSubTypes)
		{
			_featureSubTypes = featureSubTypes;
			return this;
		}

		public TriggeringParamsBuilder WithSpecifiedFeatures(ulong[] featuresIds)
		{
			_featuresIds = featuresIds;
			return this;
		}

		/// <summary>
		/// SingleItem and MultipleItems, like CheckActive and DontCheckActive, set the same flag
		/// each way, so the last call wins. OrderByLastModified has no opposite.
		/// </summary>
		public TriggeringParamsBuilder SingleItem()
		{
			_getSingle = true;
			return this;
		}

		public TriggeringParamsBuilder MultipleItems()
		{
			_getSingle = false;
			return this;
		}

		public TriggeringParamsBuilder CheckActive()
		{
			_activeOnly = true;
			return this;
		}

		public TriggeringParamsBuilder OrderByLastModified()
		{
			_orderByLastModified = true;
			return this;
		}

		public TriggeringParamsBuilder DontCheckActive()
		{
			_activeOnly = false;
			return this;
		}

		public TriggeringParams Build()
		{
			return new TriggeringParams(Triggers.ToArray(), _featureTypes, _featureSubTypes, _featuresIds, _getSingle, _activeOnly, _orderByLastModified);
		}
	}
}
