/*
 * Adds no behaviour of its own; it exposes GroupLocker as ISelectDishLocker.
 */
using BB.Features.Chef.Infrastructure;

namespace BB.Features.Chef.Popup.Main.Infrastructure
{
    internal class SelectDishLocker : GroupLocker, ISelectDishLocker
    {
    }
}
