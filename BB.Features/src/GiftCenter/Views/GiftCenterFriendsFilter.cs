/*
 * Friend list filter choices; None is 0, so it is the default value.
 */
namespace BB.Features.GiftCenter.Views
{
	public enum GiftCenterFriendsFilter
	{
		None = 0,
		WhoGiftedMe = 1,
		WhoIGifted = 2,
		WhoPlay = 3,
		All = 4,
		CanGetIngredient = 5,
		HasIngredient = 6
	}
}
