/*
 * Lists the component kinds with explicit values. Undefined is -1, so default(ComponentType) is
 * Static rather than Undefined, and the numbers 2, 11, 15, 16, 18 to 20 and 24 belong to no
 * member.
 */
namespace BB.Features.FeaturedSystem.Components.Model
{
	public enum ComponentType
	{
		Undefined = -1,
		Static = 0,
		Button = 1,
		TimeCounter = 3,
		ItemDisplay = 4,
		DynamicText = 5,
		PurchaseProduct = 6,
		ImageLoader = 7,
		ComplexComponent = 8,
		AlertSpot = 9,
		FriendsList = 10,
		IacPurchaseProduct = 12,
		TrsTextField = 13,
		GameConfig = 14,
		OverlayConfig = 17,
		DeepLink = 21,
		Animation = 22,
		Form = 23,
		RewardView = 25,
		OptionalContent = 26,
		MultiRewardView = 27,
		StyledUiComponent = 28,
		VideoLoader = 29
	}
}
