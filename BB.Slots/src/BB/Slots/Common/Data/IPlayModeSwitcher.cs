/*
 * Contract for choosing a play mode, handling first entry, and covering or uncovering an
 * apparatus's reels under a splash id.
 */
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Views.Layout;
using System.Threading.Tasks;

namespace BB.Slots.Common.Data
{
    internal interface IPlayModeSwitcher
    {
        Task ChoosePlayModeAsync();
        Task HandleFirstEnterAsync();
        Task CoverReelsForModeAsync(IApparatus apparatus, string splashId);
        Task UncoverReelsForModeAsync(IApparatus apparatus, string splashId);
    }
}
