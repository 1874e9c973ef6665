/*
 * Lets a tournament view receive its badge as any content view.
 */
using BB.Assets;

namespace BB.Features.PlayerTournament.Tabs.Participants.Views
{
    public interface ITournamentBadgeViewSetter
    {
        void SetBadgeView(IContentView view);
    }
}
