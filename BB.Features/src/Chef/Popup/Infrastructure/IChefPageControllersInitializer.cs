/*
 * Sets up controllers for a page; contravariant TPage lets a base-page initializer serve derived
 * pages.
 */
using BB.Controllers;
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Popup.Infrastructure
{
    internal interface IChefPageControllersInitializer<in TPage>
        where TPage : IChefPage
    {
        void Initialize(ControllerBase controller, TPage page);
    }
}
