/*
 * Internal preloader of the acceptance and refuse confirmation bundles within a view context, each
 * returning a bool result and cancellable by token.
 */
using System.Threading;
using System.Threading.Tasks;

using BB.Controllers;

namespace BB.Features.VideoAds.Ccpa.Common
{
    internal interface ICcpaResourcesPreloader
    {
        Task<bool> PreloadPrivacyPolicyAcceptanceBundleAsync(IViewContext viewContext, CancellationToken token);
        Task<bool> PreloadRefuseConfirmationBundleAsync(IViewContext viewContext, CancellationToken token);
    }
}
