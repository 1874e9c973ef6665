/*
 * Adds awaitable reset and match calls. Its WithModel hides the base one with new, so a call
 * through an IPickItemView reference reaches the base overload.
 */
using System.Threading.Tasks;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Models;

namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Views.Items
{
    internal interface IMemoryScatterItemView : IPickItemView
    {
        Task ResetAsync();
        Task MatchAsync();
        new IPickItemView WithModel(MemoryPickItemModel model);
    }
}
