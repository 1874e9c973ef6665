/*
 * Each handler names the one ActionType it supports and handles an ActionModel within a feature
 * context.
 */
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
	public interface IComponentActionHandler
	{
		ActionType SupportedAction { get; }
		void HandleAction(ActionModel action, IFeatureContext context);
	}
}
