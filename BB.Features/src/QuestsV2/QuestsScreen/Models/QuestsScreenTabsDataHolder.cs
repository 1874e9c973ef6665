/*
 * Bundles the models of the daily, monthly and reward tabs; any of them may be null.
 */
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Models;
using BB.Features.QuestsV2.QuestsScreen.Tabs.MonthlyTab.Models;
using BB.Features.QuestsV2.QuestsScreen.Tabs.RewardTab.Models;

namespace BB.Features.QuestsV2.QuestsScreen.Models
{
	public class QuestsScreenTabsDataHolder
	{
		public readonly DailyTabModel DailyTabModel;
		public readonly MonthlyTabModel MonthlyTabModel;
		public readonly RewardTabModel RewardTabModel;

		public QuestsScreenTabsDataHolder(DailyTabModel dailyTabModel, MonthlyTabModel monthlyTabModel, RewardTabModel rewardTabModel)
		{
			DailyTabModel = dailyTabModel;
			MonthlyTabModel = monthlyTabModel;
			RewardTabModel = rewardTabModel;
		}

		/// <summary>
		/// Fills only the daily tab; the monthly and reward models stay null, so readers must check
		/// them before use.
		/// </summary>
		public static QuestsScreenTabsDataHolder CreateForDailyTab(DailyTabModel dailyTab)
		{
			return new QuestsScreenTabsDataHolder(dailyTab, null, null);
		}
	}
}
