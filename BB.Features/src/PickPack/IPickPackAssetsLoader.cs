/*
 * Assets loader that can also schedule optional resource downloads under a cancellation token.
 */
using BB.Features.Resources.Remote.Assets;
using System.Threading;

namespace BB.Features.PickPack
{
    internal interface IPickPackAssetsLoader : IAssetsLoader
    {
        void ScheduleOptionalResourcesDownload(CancellationToken token);
    }
}
