/*
 * Contract for the free spins forever coin grant: flags for availability, low balance and whether
 * the out-of-coins popup should show, an impression adjustment call, and an awaitable grant.
 */
using System.Threading.Tasks;
using BB.Slots.Common.Networking;
using BB.Slots.Common.Networking.Models.SpinResult;
using Core;

namespace BB.Slots.Features.FreeSpinsForever
{
    public interface IFreeSpinsForeverCoinsManager
    {
        bool IsFeatureAvailable { get; }

        bool IsBalanceLessThanThreshold { get; }

        bool ShouldShowOutOfCoinsPopup { get; }

        void AdjustImpression();

        Task<IOperationResult> GetFreeSpinsForeverCoinsAsync();
    }
}
