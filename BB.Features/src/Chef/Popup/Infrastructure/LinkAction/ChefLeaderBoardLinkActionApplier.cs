/*
 * Handles leaderboard links unconditionally: the requested tab is stored in the session and the
 * leaderboard page is returned.
 */
using System.Collections.Generic;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Popup.Infrastructure.LinkAction
{
    internal class ChefLeaderBoardLinkActionApplier : IChefLinkActionApplier
    {
        private readonly ChefSession _chefSession;

        public ChefLeaderBoardLinkActionApplier(ChefSession chefSession)
        {
            _chefSession = chefSession;
            Links = new[] { ChefLink.OpenLeaderBoard };
        }

        public IReadOnlyList<ChefLink> Links { get; }

        public bool TryApply(ChefLinkAction linkAction, out ChefPage page)
        {
            // This never fails, so whatever tab value the link carries is passed to the session as
            // is.
            _chefSession.CurrentLeaderBoardTab = linkAction.LeaderBoardTab;
            page = ChefPage.Leaderboard;

            return true;
        }
    }
}
