/*
 * Extends the pick button contract with awaitable reset and match calls for the memory game.
 */
using System.Threading.Tasks;
using BB.Slots.Features.PickGames.Common.Views;

namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Views
{
    internal interface IMemoryPickButtonView : IPickButtonView
    {
        Task ResetAsync();
        Task MatchAsync();
    }
}
