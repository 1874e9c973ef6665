/*
 * Slot view contract with awaitable cover and reveal animations, each given a wild-reel count and
 * a type string, matching the provider's signatures.
 */
using BB.Slots.Common.Views;
using System.Threading.Tasks;

namespace BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Views
{
    internal interface IWildReelsAnimationView : ISlotCityView
    {
        Task CoverAsync(int wildReelsCount, string type);
        Task RevealAsync(int wildReelsCount, string type);
    }
}
