/*
 * Asynchronously builds the chef startup context from a controller and a chef link action.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Popup.Infrastructure.LinkAction;

namespace BB.Features.Chef.Popup.Infrastructure.Context
{
    internal interface IChefStartupContextFactory
    {
        Task<ChefStartupContext> CreateAsync(ControllerBase controller, ChefLinkAction linkAction);
    }
}
