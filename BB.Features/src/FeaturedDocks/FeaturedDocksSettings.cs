/*
 * Reads the seasonal and bonus tab ids once from dynamic config at construction. It also holds a
 * mutable active-tab override that RemoveOverride clears, resetting the id to -1 and the flag to
 * false.
 */
using DynamicConfig;

namespace BB.Features.FeaturedDocks
{
	public class FeaturedDocksSettings : IFeaturedDocksSettings
	{
		public FeaturedDocksSettings(IDynamicConfig dynamicConfig)
		{
			SeasonalTabId = dynamicConfig.Get<int>("featured_docks:seasonal_tab_id");
			BonusTabId = dynamicConfig.Get<int>("featured_docks:bonus_tab_id");
		}

		public int SeasonalTabId { get; }
		public int BonusTabId { get; }
		public bool IsOverrideActive { get; private set; }
		public int OverriddenTabId { get; private set; }
		public void OverrideActiveTab(int id)
		{
			OverriddenTabId = id;
			IsOverrideActive = true;
		}

		public void RemoveOverride()
		{
			OverriddenTabId = -1;
			IsOverrideActive = false;
		}
	}
}
