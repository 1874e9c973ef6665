/*
 * Extends IAssetsLoader with a void call that takes a token and schedules optional resource
 * downloads.
 */
using BB.Features.Resources.Remote.Assets;
using System.Threading;

namespace BB.Features.Dice.Common
{
    internal interface IDiceAssetsLoader : IAssetsLoader
    {
        void ScheduleOptionalResourcesDownload(CancellationToken token);
    }
}
