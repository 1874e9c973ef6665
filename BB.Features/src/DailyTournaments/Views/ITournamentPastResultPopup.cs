/*
 * The past tournament results popup. It shows the user and a ranked user list with a total, and it
 * asks for more rows through RequestData.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.DailyTournaments.Api;
using BB.Features.DailyTournaments.Models;
using BB.Features.Models.Rewards;
using BB.Features.User.Avatar.Views;
using ContentSystem.Scenes;
using Monosyne;
using System;
using System.Threading.Tasks;

namespace BB.Features.DailyTournaments.Views
{
    public interface ITournamentPastResultPopup : IContentViewWithResult<Monosyne.Unit>, IDisposableOwner, ICancallable
    {
        /// <summary>
        /// The event carries two ints and then a filter, the same shape as the last three
        /// parameters of ITournamentsApi.RankingsAsync.
        /// </summary>
        event Action<int, int, RankingFilter> RequestData;

        IFramePulse FramePulse { get; }

        void Initialize(UserAvatarViewModel avatarModel, RewardType scoreType, RankingFilter filter);
        void SetMe(TournamentUserModel user);
        void SetData(TournamentUserViewModel[] users, int total);
        /// <summary>
        /// Takes an async check that the popup can await before opening the friends tab.
        /// </summary>
        void SetCanOpenFriendsTabValidator(Func<Task<bool>> validate);
        void HideTabs();
        /// <summary>
        /// Returns an IDisposable, so the loading display can be scoped with a using statement.
        /// </summary>
        IDisposable ShowLoading();
    }
}
