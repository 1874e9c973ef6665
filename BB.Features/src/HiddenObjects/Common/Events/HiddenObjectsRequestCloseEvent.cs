/*
 * Event that carries an array of feature models; the Features field holds the same array reference
 * given to the constructor, not a copy.
 */
#nullable enable

using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.HiddenObjects.Common.Communication;

namespace BB.Features.HiddenObjects.Common.Events
{
	internal class HiddenObjectsRequestCloseEvent : IEvent
	{
		public readonly FeatureModel[] Features;

		public HiddenObjectsRequestCloseEvent(FeatureModel[] features)
		{
			Features = features;
		}
	}
}
