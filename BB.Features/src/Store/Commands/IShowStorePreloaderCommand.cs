/*
 * Shows the store preloader for a feature model from a controller and answers with a bool.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Model;
using System.Threading.Tasks;

namespace BB.Features.Store.Commands
{
    public interface IShowStorePreloaderCommand
    {
        Task<bool> ExecuteAsync(ControllerBase controller, FeatureModel featureModel);
    }
}
