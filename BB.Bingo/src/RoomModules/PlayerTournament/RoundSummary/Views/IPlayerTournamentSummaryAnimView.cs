/*
 * The tournament win summary animation, configured by chaining With methods that each return this
 * interface type; they set the avatar, default and panel reward, panel background and sounds.
 * ShowWinAnimationAsync then plays the win for a summary model using an ordered list of reward
 * views and takes a cancellation token.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Features.PlayerTournament.Common.ViewBuilding.Views;

using Monosyne;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.PlayerTournament.RoundSummary.Views
{
    internal interface IPlayerTournamentSummaryAnimView : IRoundSummaryPartialView
    {
        Size UserAvatarSize { get; }
        Task ShowWinAnimationAsync(TournamentSummaryModel model, IReadOnlyList<IContentView> rewardViews, CancellationToken token);

        IPlayerTournamentSummaryAnimView WithUserAvatarView(IContentView avatarView);

        IPlayerTournamentSummaryAnimView WithDefaultRewardView(IContentView rewardView);

        IPlayerTournamentSummaryAnimView WithPanelRewardView(IContentView rewardView);

        IPlayerTournamentSummaryAnimView WithPanelBackgroundView(IContentView panelBackgroundView);

        IPlayerTournamentSummaryAnimView WithSoundsView(ITournamentSoundsView tournamentSoundsView);
    }
}
