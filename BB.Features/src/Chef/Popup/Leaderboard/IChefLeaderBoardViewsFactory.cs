/*
 * Creates leaderboard pieces: table item views, the page and its background, plus a banner created
 * asynchronously in an operation result that the token can cancel.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Popup.Leaderboard.Tabs;
using Core;

namespace BB.Features.Chef.Popup.Leaderboard
{
    internal interface IChefLeaderBoardViewsFactory
    {
        ChefLeaderBoardUserItemView CreateTableItemView();
        IChefLeaderboardPage CreatePage();
        IContentView CreateBackground();
        Task<OperationResult<UiControl>> CreateBannerAsync(CancellationToken token);
    }
}
