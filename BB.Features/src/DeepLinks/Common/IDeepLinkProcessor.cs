/*
 * Declares an async handler that works on parsed link info against a controller and returns a bool
 * result.
 */
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.DeepLinks.Common
{
    public interface IDeepLinkProcessor
    {
        Task<bool> HandleAsync(ControllerBase controller, DeepLinkInfoBase linkInfo);
    }
}
