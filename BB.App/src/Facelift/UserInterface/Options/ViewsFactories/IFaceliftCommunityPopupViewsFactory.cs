/*
 * Declares two awaitable, cancellable steps wrapped in operation results: load a
 * CommunityPopupConfig, then build the popup view from a config, so the second takes what the
 * first returns.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.App.Facelift.UserInterface.Options.Views.Popups;
using BB.Features.Community.Configs;
using Core;

namespace BB.App.Facelift.UserInterface.Options.ViewsFactories
{
    internal interface IFaceliftCommunityPopupViewsFactory
    {
        Task<IOperationResult<CommunityPopupConfig>> GetCommunityPopupConfigAsync(CancellationToken token);

        Task<IOperationResult<IFaceliftCommunityPopupView>> CreatePopupViewAsync(CommunityPopupConfig config, CancellationToken token);
    }
}
