/*
 * The summary animation for the tournament bingo inflow. Callers configure it by chaining the With
 * methods, each of which returns this interface type, and then run the awaitable rank, feature and
 * reward animations. The panel reward placeholder and the avatar size tell callers where to put
 * the reward and how large to build the avatar.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Features.PlayerTournament.Common.ViewBuilding.Views;

using Monosyne;
using Monosyne.Scene.V3;

using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.PlayerTournament.RoundSummary.Views
{
    internal interface IPlayerTournamentBingoInflowSummaryAnimView : IRoundSummaryPartialView
    {
        AbstractNode PanelRewardPlaceholder { get; }
        Size UserAvatarSize { get; }
        Task StartTournamentRewardsAnimationAsync(TournamentSummaryModel model);
        Task FinishTournamentRewardsAnimationAsync(TournamentSummaryModel model);

        IPlayerTournamentBingoInflowSummaryAnimView WithUserAvatarView(IContentView avatarView);

        /// <summary>
        /// Needs both a reward view and a copy of that view.
        /// </summary>
        IPlayerTournamentBingoInflowSummaryAnimView WithPanelRewardView(IContentView rewardView, IContentView rewardViewCopy);

        IPlayerTournamentBingoInflowSummaryAnimView WithPanelBackgroundView(IContentView panelBackgroundView);

        IPlayerTournamentBingoInflowSummaryAnimView WithSoundsView(ITournamentSoundsView tournamentSoundsView);

        Task HideRanksAsync();
        Task ShowFeatureAsync();
        Task ShowRanksAsync(long[] ranksPlaces);
        Task HideRankRewardsAsync();
    }
}
