/*
 * Adds forced feature ids one at a time; TriggerForcedFeaturesAsync triggers forced features for a
 * controller and reports a bool.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.FeaturedSystem
{
	public interface IFeaturedSystemWorkflowManager
	{
		void AddForcedFeatureId(ulong featureId);
		Task<bool> TriggerForcedFeaturesAsync(ControllerBase controller);
	}
}
