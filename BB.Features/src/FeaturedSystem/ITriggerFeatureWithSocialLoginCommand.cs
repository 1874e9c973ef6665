/*
 * Triggers features from TriggeringParams under a controller for a LoginSource, the same type that
 * IFeaturedSystemSocialLoginHandler.Create takes, and reports a bool asynchronously.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Communication.Authentication;

namespace BB.Features.FeaturedSystem
{
	public interface ITriggerFeatureWithSocialLoginCommand
	{
		Task<bool> ExecuteAsync(ControllerBase controller, TriggeringParams triggeringParams, LoginSource source);
	}
}
