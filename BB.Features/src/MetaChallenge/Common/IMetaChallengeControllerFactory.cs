/*
 * Creates a controller for a meta challenge type from its parameters, view context and Ioc
 * container. The controller's bool result comes wrapped in IOperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;
using Ioc;

namespace BB.Features.MetaChallenge.Common
{
    public interface IMetaChallengeControllerFactory
    {
        Task<IOperationResult<ControllerWithResultBase<bool>>> CreateAsync(MetaChallengeType type, MetaChallengeParameters parameters,
            IViewContext viewContext, IContainer container, CancellationToken token);
    }
}
