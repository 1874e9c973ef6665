/*
 * Loads the chef popup's banner views asynchronously: a sequence of promo banners and a single
 * leaderboard banner. Each call takes a controller and a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;

namespace BB.Features.Chef.Popup.Common.FeatureBanners
{
	internal interface IChefBannersProvider
	{
		Task<IEnumerable<IContentView>> GetPromoBannersAsync(ControllerBase controller, CancellationToken cancellationToken);
		Task<IContentView> GetLeaderBoardBannerAsync(ControllerBase controller, CancellationToken cancellationToken);
	}
}
