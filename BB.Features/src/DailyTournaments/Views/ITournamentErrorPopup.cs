/*
 * A tournament error popup set to one of three cases: empty past result, round starting soon or
 * out of rounds.
 */
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.DailyTournaments.Views
{
    public interface ITournamentErrorPopup : IContentViewWithResult<Unit>, IDisposableOwner, ICancallable
    {
        void AsEmptyPastResult();

        void AsRoundStartingSoon();

        void AsOutOfRounds();
    }
}
