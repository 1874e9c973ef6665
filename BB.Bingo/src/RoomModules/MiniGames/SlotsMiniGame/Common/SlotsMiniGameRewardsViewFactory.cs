/*
 * Creates the reward view for a slots mini-game by resolving an asset path from the bundle id and
 * the HTG flag, then loading that resource through the create-resource command with default
 * download settings. The same flag picks which view interface is requested, and either kind comes
 * back as the shared base view type wrapped in an operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.MiniGames.Common;
using BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common.Views;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.Bingo.RoomModules.MiniGames.SlotsMiniGame.Common
{
	internal class SlotsMiniGameRewardsViewFactory : ISlotsMiniGameRewardsViewFactory
	{
		private readonly IMiniGamePathProvider _miniGamePathProvider;
		private readonly ICreateResourceCommand _createResourceCommand;

		public SlotsMiniGameRewardsViewFactory(IMiniGamePathProvider miniGamePathProvider, ICreateResourceCommand createResourceCommand)
		{
			_miniGamePathProvider = miniGamePathProvider;
			_createResourceCommand = createResourceCommand;
		}

		public async Task<IOperationResult<ISlotsMiniGameRewardsViewBase>> CreateAsync(RewardModel reward, string bundleId, bool isHtgReward, CancellationToken token)
		{
			var path = _miniGamePathProvider.ResolveMiniGameRewardPath(bundleId, isHtgReward);

			// The path was resolved with this same flag, so the requested view type matches the
			// asset at that path.
			if (isHtgReward)
				return await _createResourceCommand.ExecuteAsync<ISlotsMiniGameHtgRewardsView>(path, DownloadSettings.Default, token);

			return await _createResourceCommand.ExecuteAsync<ISlotsMiniGameRewardsView>(path, DownloadSettings.Default, token);
		}
	}
}
