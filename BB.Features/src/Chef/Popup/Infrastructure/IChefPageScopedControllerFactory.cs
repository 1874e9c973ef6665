/*
 * Synchronously creates a chef page controller from an already built container, a view context and
 * page parameters.
 */
using BB.Controllers;
using BB.Features.Chef.Popup.Common;
using Ioc;

namespace BB.Features.Chef.Popup.Infrastructure
{
    internal interface IChefPageScopedControllerFactory
    {
        ChefPageControllerBase Create(ChefPage page, IContainer container, IViewContext viewContext, ChefPageParametersBase parameters);
    }
}
