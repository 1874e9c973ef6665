/*
 * Declares cancellable creation of tip views from a list of names and of a tips carousel from a
 * path. Of the two, only the carousel result is wrapped in an OperationResult.
 */
using BB.Bingo.RoomModules.WaitRackTips.Views;
using Core;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WaitRackTips.Common
{
    internal interface IWaitRackTipsViewsFactory
    {
        Task<IList<IWaitRackTip>> CreateTipsAsync(IList<string> tipNames, CancellationToken token);

        Task<OperationResult<IWaitRackTipsView>> CreateTipsCarouselAsync(string path, CancellationToken token);
    }
}
