/*
 * Asynchronously builds a chef context for a given controller and chef page.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Popup.Infrastructure.Context
{
    internal interface IChefContextFactory
    {
        Task<ChefContext> CreateAsync(ControllerBase controller, ChefPage page);
    }
}
