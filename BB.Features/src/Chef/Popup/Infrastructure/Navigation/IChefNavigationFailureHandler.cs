/*
 * Handles a failed navigation between two chef pages.
 */
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Popup.Infrastructure.Navigation
{
    internal interface IChefNavigationFailureHandler
    {
        void Handle(ChefPage fromPage, ChefPage toPage);
    }
}
