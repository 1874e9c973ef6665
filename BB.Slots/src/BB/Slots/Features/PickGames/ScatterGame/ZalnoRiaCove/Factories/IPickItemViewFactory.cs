/*
 * Contract for creating a pick item view that pairs an existing pick button view with a pick item
 * model.
 */
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views;

namespace BB.Slots.Features.PickGames.ScatterGame.ZalnoRiaCove.Factories
{
    internal interface IPickItemViewFactory
    {
        IPickItemView Create(IPickButtonView button, PickItemModel model);
    }
}
