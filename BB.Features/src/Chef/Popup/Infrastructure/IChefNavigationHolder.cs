/*
 * Holds chef navigation state, read through its properties; SetCurrent is its one member that
 * takes a new page.
 */
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Popup.Infrastructure
{
    internal interface IChefNavigationHolder
    {
        ChefPage CurrentPage { get; }
        ChefPage BackwardNavigationPage { get; }
        ChefPage PreviouslyVisitedPage { get; }
        bool IsFirstNavigation { get; }
        bool IsCurrentPageDefined { get; }

        void SetCurrent(ChefPage newPage);
    }
}
