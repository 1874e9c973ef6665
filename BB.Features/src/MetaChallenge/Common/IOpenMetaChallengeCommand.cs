/*
 * Opens a meta challenge from a controller by id, type and analytics source. The view context
 * defaults to null, and the call returns a bool.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.MetaChallenge.Common.Analytics;

namespace BB.Features.MetaChallenge.Common
{
    public interface IOpenMetaChallengeCommand
    {
        Task<bool> ExecuteAsync(ControllerBase controller, int metaChallengeId, MetaChallengeType type, OpenMetaChallengeSource source,
            IViewContext viewContext = null);
    }
}
