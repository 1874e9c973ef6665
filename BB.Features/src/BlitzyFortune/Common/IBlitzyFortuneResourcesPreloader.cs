/*
 * Preloads Blitzy Fortune resources within a view context and returns a bool result; the token can
 * cancel it.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.BlitzyFortune.Common
{
    internal interface IBlitzyFortuneResourcesPreloader
    {
        Task<bool> PreloadAsync(IViewContext viewContext, CancellationToken token);
    }
}
