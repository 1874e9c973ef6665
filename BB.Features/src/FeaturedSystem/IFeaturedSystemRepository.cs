/*
 * Stores feature models keyed by feature id, with a second uid key accepted by one TryGet and one
 * Expire overload. TryGet returns a bool and an out model, and each Expire overload reports a
 * bool.
 */
using System.Collections.Generic;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.FeaturedSystem
{
	public interface IFeaturedSystemRepository
	{
		void Add(FeatureModel feature);
		void Update(FeatureModel feature);
		IEnumerable<FeatureModel> List();
		bool TryGet(ulong featureId, out FeatureModel feature);
		bool TryGet(ulong featureId, ulong featureUid, out FeatureModel feature);
		bool Expire(ulong featureId, ulong featureUid);
		bool Expire(FeatureModel feature);
		bool Expire(ulong featureId);
	}
}
