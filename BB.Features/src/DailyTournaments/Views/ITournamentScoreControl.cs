/*
 * Declares a content view that also owns disposables and displays a score, its reward type and a
 * rank.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.DailyTournaments.Views
{
    public interface ITournamentScoreControl : BB.Assets.IContentView, ContentSystem.Scenes.IDisposableOwner
    {
        void SetScore(RewardType scoreType, int score, int rank);
    }
}
