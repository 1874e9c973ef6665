/*
 * Declares cancellable async creation of a chef lobby widget view from an integer chef id, wrapped
 * in an IOperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.App.Facelift.UserInterface.Widgets.MetaFeatures.Chef.Views;
using BB.Features.Facelift.UserInterface.Featured.Models;
using Core;

namespace BB.App.Facelift.UserInterface.Widgets.MetaFeatures.Chef
{
    internal interface IChefLobbyWidgetViewFactory
    {
        Task<IOperationResult<IChefLobbyWidgetView>> CreateAsync(int chefId, CancellationToken token);
    }
}
