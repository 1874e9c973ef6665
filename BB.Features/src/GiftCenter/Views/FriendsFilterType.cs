/*
 * Three filter presets, numbered 0 to 2, taken by the IFriendsView.WithFilters overload.
 */
namespace BB.Features.GiftCenter.Views
{
	public enum FriendsFilterType
	{
		GiftCenter = 0,
		SendIngredients = 1,
		RequestIngredients = 2
	}
}
