/*
 * Shows three pick-pack popups: recomplete with a view context and token, stage complete with
 * stage rewards, and album complete with processed rewards. The last two take a controller and no
 * token.
 */
using BB.Features.PickPack.Communication.Models;
using BB.Controllers;
using System.Threading.Tasks;
using System.Threading;

namespace BB.Features.PickPack.Commands
{
    internal interface IPickPackShowPopupCommand
    {
        Task ShowRecompletePopupAsync(IViewContext viewContext, CancellationToken token);

        Task ShowStageCompletePopupAsync(StageRewardsModel stageRewards, ControllerBase controller);

        Task ShowAlbumCompletePopupAsync(ProcessedRewardsModel processedRewards, ControllerBase controller);
    }
}
