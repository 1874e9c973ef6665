/*
 * Display-ready snapshot of a daily tile, built from the tile model. It also passes clicks on to
 * listeners through its Clicked event.
 */
using System;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.QuestsV2.QuestsScreen.Models;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Models;
using BB.Features.StyleUi.Common.Models;

namespace BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components.TileTable
{
	internal class DailyQuestTileViewModel
	{
		public readonly bool IsCompleted;
		public readonly StyleUiModel TitleImagePathModel;
		public readonly StyleUiModel TargetStyleUiModel;
		public readonly QuestTileProgressBarModel TileProgressBarModel;
		public readonly StyleUiModel Reward;
		public readonly QuestTileAssetModel TileAssetModel;
		public readonly GameLinkAction GameLinkAction;
		public readonly bool IsClickable;

		/// <summary>
		/// The empty delegate lets DoClick raise the event without a null check, even when nobody
		/// has subscribed.
		/// </summary>
		public event Action<DailyQuestTileViewModel> Clicked = delegate(DailyQuestTileViewModel a) { };

		private DailyQuestTileViewModel(bool isCompleted, StyleUiModel titleImagePathModel, StyleUiModel targetStyleUiModel,
			QuestTileProgressBarModel tileProgressBarModel, StyleUiModel reward, QuestTileAssetModel tileAssetModel, GameLinkAction gameLinkAction)
		{
			IsCompleted = isCompleted;
			TitleImagePathModel = titleImagePathModel;
			TargetStyleUiModel = targetStyleUiModel;
			TileProgressBarModel = tileProgressBarModel;
			Reward = reward;
			TileAssetModel = tileAssetModel;
			GameLinkAction = gameLinkAction;
			// A tile is clickable only when it is not completed and has a link, so a completed
			// tile with a link is not clickable.
			IsClickable = !IsCompleted && GameLinkAction != null;
		}

		public static DailyQuestTileViewModel CreateFromTileModel(DailyTileModel tileModel)
		{
			return new DailyQuestTileViewModel(
				tileModel.IsCompleted,
				tileModel.TitleViewModel,
				tileModel.TargetViewModel,
				tileModel.ProgressBarModel,
				tileModel.PromisedRewardViewModel,
				tileModel.AssetModel,
				tileModel.GameLinkAction);
		}

		/// <summary>
		/// Raises Clicked whatever IsClickable is; the presenter wires the view's click to this
		/// method.
		/// </summary>
		public void DoClick()
		{
			Clicked(this);
		}
	}
}
