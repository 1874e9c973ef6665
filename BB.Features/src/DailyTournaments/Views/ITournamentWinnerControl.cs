/*
 * Declares a tournament winner view whose AsBronze, AsSilver and AsGold calls each return the same
 * interface, so a tier and the first setter chain in one expression, e.g.
 * view.AsGold().SetName(name).
 */
using BB.Features.User.Avatar.Views;
using BB.Features.Models.Rewards;

namespace BB.Features.DailyTournaments.Views
{
    public interface ITournamentWinnerControl : BB.Assets.IContentView, ContentSystem.Scenes.IDisposableOwner
    {
        ITournamentWinnerControl AsBronze();
        ITournamentWinnerControl AsSilver();
        ITournamentWinnerControl AsGold();
        void SetName(string name);
        void SetAvatar(UserAvatarViewModel model);
        /// <summary>
        /// The amount is a long, so rewards beyond the int range fit without truncation.
        /// </summary>
        void SetReward(long amount, RewardType type);
    }
}
