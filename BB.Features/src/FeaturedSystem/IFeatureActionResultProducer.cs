/*
 * Declares two events around feature actions: one raised with the action as it starts, and one
 * carrying the context model, the action and its IOperationResult.
 */
using System;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Features.Model;
using Core;

namespace BB.Features.FeaturedSystem
{
	public interface IFeatureActionResultProducer
	{
		event Action<ActionModel> FeatureActionStarting;

		event Action<IFeatureContextModel, ActionModel, IOperationResult> FeatureActionResult;
	}

}
