/*
 * Produces an ICityTitleView without any input from the caller.
 */
using BB.Features.Inventory.CityTitle.Views;

namespace BB.Bingo.Room.Modules.Features.CityTitle
{
    internal interface ICityTitleViewFactory
    {
        ICityTitleView Create();
    }
}
