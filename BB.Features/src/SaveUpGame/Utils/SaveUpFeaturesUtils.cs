/*
 * Triggers a batch of features for a controller and returns at once if the array is null or empty.
 * Otherwise the trigger runs in a child view context that is disposed after it completes.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Utils;

namespace BB.Features.SaveUpGame.Utils
{
	internal static class SaveUpFeaturesUtils
	{
		public static async Task ShowFeaturesAsync(ControllerBase controller, IFeaturedTriggeringSystem featuredTriggeringSystem, FeatureModel[] features)
		{
			if (features.IsNullOrEmpty())
			{
				return;
			}
			using IViewContext childViewContext = controller.ViewContext.CreateChild();
			await featuredTriggeringSystem.TriggerAsync(features, controller, childViewContext);
		}
	}
}
