/*
 * Provider that attaches a scene to an apparatus and removes it, and runs awaitable cover and
 * reveal animations for a wild-reel count and type.
 */
using BB.Slots.Common.Reels;
using System.Threading.Tasks;

namespace BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Services
{
    internal interface IWildReelsAnimationProvider
    {
        void AttachScene (IApparatus apparatus);
        void RemoveScene();
        Task CoverAsync(int wildReelsCount, string type);
        Task RevealAsync(int wildReelsCount, string type);
    }
}
