using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.FeaturedSystem.Triggering
{
    public interface IFeaturedTriggeringSystem
    {
        /// <summary>
        /// The three overloads trigger by id, by a feature list (with an optional view context), or
        /// by TriggeringParams.
        /// </summary>
        Task<bool> TriggerAsync(ulong featureId, ControllerBase controller);
        Task<bool> TriggerAsync(IEnumerable<FeatureModel> features, ControllerBase controller, IViewContext viewContext = null);
        Task<bool> TriggerAsync(TriggeringParams parameters, ControllerBase controller);
    }
}
