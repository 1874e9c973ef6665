/*
 * Runs the purchase of one pack id under a parent controller, driving the given minigame view.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.PickPack.Views;

namespace BB.Features.PickPack.PurchaseFlow
{
    internal interface IPickPackPurchasePackFlowProcessor
    {
        Task ProcessAsync(ControllerBase controller, int packId, IMinigameView minigameView);
    }
}
