/*
 * Declares seasonal and bonus tab ids, plus an override of the active tab id that can be set and
 * removed.
 */
namespace BB.Features.FeaturedDocks
{
	public interface IFeaturedDocksSettings
	{
		int SeasonalTabId { get; }

		int BonusTabId { get; }

		bool IsOverrideActive { get; }

		int OverriddenTabId { get; }

		void OverrideActiveTab(int id);

		void RemoveOverride();
	}
}
