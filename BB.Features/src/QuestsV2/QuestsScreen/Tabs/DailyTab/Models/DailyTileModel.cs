/*
 * Daily quest tile data: completion flag, three style UI models that are preloaded before display,
 * progress, and an optional link action. The id, asset model and download tracking come from the
 * base tile.
 */
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.QuestsV2.QuestsScreen.Models;
using BB.Features.StyleUi.Common.Models;

namespace BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Models
{
	public class DailyTileModel : QuestTileModel
	{
		public readonly bool IsCompleted;
		public readonly StyleUiModel TitleViewModel;
		public readonly StyleUiModel TargetViewModel;
		public readonly QuestTileProgressBarModel ProgressBarModel;
		public readonly StyleUiModel PromisedRewardViewModel;
		/// <summary>
		/// May be null; the tile view model then marks the tile as not clickable.
		/// </summary>
		public readonly GameLinkAction GameLinkAction;

		public DailyTileModel(
			string id, 
			QuestTileAssetModel assetModel, 
			bool isCompleted,
			StyleUiModel titleViewModel, 
			StyleUiModel targetViewModel, 
			QuestTileProgressBarModel progressBarModel, 
			StyleUiModel promisedRewardViewModel, 
			GameLinkAction gameLinkAction)
			: base(id, assetModel)
		{
			IsCompleted = isCompleted;
			TitleViewModel = titleViewModel;
			TargetViewModel = targetViewModel;
			ProgressBarModel = progressBarModel;
			PromisedRewardViewModel = promisedRewardViewModel;
			GameLinkAction = gameLinkAction;
		}
	}
}
