/*
 * A request data collector for feature DTOs whose FeaturesCollected event hands out a list of
 * feature models together with a string.
 */
using System;
using System.Collections.Generic;
using BB.Features.Communication;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.FeaturedSystem
{
	public interface IFeaturedSystemCollector : IRequestDataCollectorWithDiagnostics<FeatureDto>
	{
		event Action<List<FeatureModel>, string> FeaturesCollected;
	}
}
