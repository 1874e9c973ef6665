/*
 * Page navigation that raises requested page ids and marks the active page.
 */
using System;

namespace BB.Features.Pvp.Rules
{
    internal interface IPvpPagesNavigationComponent
    {
        event Action<int> PageRequested;

        void SetActivePage(int pageId);
    }
}
