/*
 * Exposes an alert spot's impression, its linked feature id, and its rotation and pulse intervals
 * as TimeSpans; Disabled can only be set.
 */
using System;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.FeaturedSystem.AlertSpot
{
	public interface IAlertSpotComponentFacade
	{
		bool Disabled { set; }
		ImpressionModel ImpressionModel { get; }
		ulong LinkFeatureId { get; }
		TimeSpan RotationRate { get; }
		TimeSpan PulseRate { get; }
	}
}
