/*
 * A fluent filter over feature models: each By, Except, CheckActive, OrderByLastModified and Take
 * step returns an IFeaturedSystemQuery, so the calls chain, and Execute yields the resulting
 * sequence. ById takes a single id beside the params ByIds.
 */
using System.Collections.Generic;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.FeaturedSystem
{
	public interface IFeaturedSystemQuery
	{
		IEnumerable<FeatureModel> Execute();

		IFeaturedSystemQuery ByEvents(params EventTrigger[] events);
		IFeaturedSystemQuery ByTypes(params FeatureType[] types);
		IFeaturedSystemQuery BySubTypes(params FeatureSubType[] subTypes);
		IFeaturedSystemQuery ByIds(params ulong[] ids);
		IFeaturedSystemQuery ById(ulong id);
		IFeaturedSystemQuery ExceptIds(params ulong[] ids);
		IFeaturedSystemQuery ExceptTriggers(params EventTrigger[] eventTriggers);
		IFeaturedSystemQuery CheckActive();
		IFeaturedSystemQuery OrderByLastModified();
		IFeaturedSystemQuery Take(int takeCount);
	}
}
