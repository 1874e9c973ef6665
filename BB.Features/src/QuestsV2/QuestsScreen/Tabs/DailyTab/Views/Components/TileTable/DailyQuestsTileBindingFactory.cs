/*
 * Creates tile bindings whose presenter factory first builds a daily tile view for the asset model
 * and then wraps that view in a presenter. Each call returns a new binding with its own empty
 * presenter cache.
 */
using BB.Features.QuestsV2.QuestsScreen.Common;
namespace BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components.TileTable
{
	internal class DailyQuestsTileBindingFactory : IDailyQuestsTileBindingFactory
	{
		private readonly IQuestsScreenViewsFactory _viewsFactory;

		private readonly System.Func<IDailyTileView, IDailyQuestTilePresenter> _presenterFactory;

		public DailyQuestsTileBindingFactory(IQuestsScreenViewsFactory viewsFactory, System.Func<IDailyTileView, IDailyQuestTilePresenter> presenterFactory)
		{
			_viewsFactory = viewsFactory;
			_presenterFactory = presenterFactory;
		}

		public IDailyQuestsTileBinding CreateBinding()
		{
			return new DailyQuestsTileBinding(m => _presenterFactory(_viewsFactory.CreateDailyTileView(m)));
		}
	}
}
