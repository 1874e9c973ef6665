/*
 * Requests a reward option selection by uuid and option id within a view context, returning a
 * select model inside an operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;

namespace BB.Features.ChooseYourReward.Common.Communication
{
    internal interface IChooseYourRewardCommunicationService
    {
        Task<IOperationResult<ChooseYourRewardSelectModel>> RequestSelectAsync(
            string uuid,
            int setOptionId,
            IViewContext viewContext,
            CancellationToken token
        );
    }
}
