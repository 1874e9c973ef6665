/*
 * Asynchronously builds the parameters for a chef page from the controller, chef context and view
 * context; the token can cancel it.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Infrastructure.Context;

namespace BB.Features.Chef.Popup.Infrastructure
{
    internal interface IChefPageParametersFactory
    {
        Task<ChefPageParametersBase> CreateAsync(ControllerBase controller, ChefContext context, IViewContext viewContext, CancellationToken token);
    }
}
