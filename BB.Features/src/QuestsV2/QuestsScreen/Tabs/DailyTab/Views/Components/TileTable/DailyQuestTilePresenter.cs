/*
 * Presents one daily quest tile. Setting data fills the progress and style UI views and routes the
 * view's clicks to the model, and clearing removes that route. Style UI views are used only if
 * their preload has already completed.
 */
using BB.Features.QuestsV2.QuestsScreen.Common;
using BB.Features.StyleUi;
using BB.Features.StyleUi.Common.Models;
using BB.UI.ModelView;
using BB.Utils;

namespace BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components.TileTable
{
	internal class DailyQuestTilePresenter : DataViewPresenterBase<IDailyTileView, DailyQuestTileViewModel>, IDailyQuestTilePresenter
	{
		public string ViewId => View.ViewId;

		private readonly IStyleUiViewFactory _styleUiViewFactory;

		public DailyQuestTilePresenter(IDailyTileView view, IStyleUiViewFactory styleUiViewFactory) : base(view)
		{
			_styleUiViewFactory = styleUiViewFactory;
		}

		protected override void SetData(DailyQuestTileViewModel currentModel, DailyQuestTileViewModel previousModel, int tag)
		{
			View.SetupProgress(currentModel);
			View.SetupStyleUi(
				CreateStyleUiView(currentModel.TitleImagePathModel),
				CreateStyleUiView(currentModel.TargetStyleUiModel),
				CreateStyleUiView(currentModel.Reward));
			// Must stay paired with the unsubscribe in ClearData; otherwise a reused presenter
			// would also fire clicks for models it showed before.
			View.Clicked += currentModel.DoClick;
		}

		protected override void ClearData(DailyQuestTileViewModel previousModel, int tag)
		{
			View.Clicked -= previousModel.DoClick;
			base.ClearData(previousModel, tag);
		}

		/// <summary>
		/// Returns null when the model is null or its view task has not finished, so the tile shows
		/// nothing rather than blocking; this relies on the resources being preloaded.
		/// </summary>
		private BB.Assets.IContentView CreateStyleUiView(StyleUiModel styleUi)
		{
			if (styleUi != null)
			{
				var viewAsync = _styleUiViewFactory.CreatePreloadedView(styleUi);
				if (viewAsync.IsCompleted)
				{
					return viewAsync.Result;
				}
			}

			return null;
		}
	}
}
