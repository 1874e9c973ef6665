/*
 * Base page parameters plus the dish selection locker; the main and kitchen page controllers
 * receive the same locker instance.
 */
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Main.Infrastructure;

namespace BB.Features.Chef.Popup.Main
{
    internal class ChefMainPageParameters : ChefPageParametersBase
    {
        public readonly ISelectDishLocker SelectDishLocker;

        public ChefMainPageParameters(ISelectDishLocker selectDishLocker)
        {
            SelectDishLocker = selectDishLocker;
        }
    }
}
