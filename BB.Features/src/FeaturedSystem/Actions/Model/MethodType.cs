/*
 * Names the client-side methods that a ClientMethodAction can ask for, and IClientMethodHandler
 * implementations match on them through CanHandle. Members are numbered implicitly from 0 with
 * Unknown first, so reordering them changes every stored value.
 */
namespace BB.Features.FeaturedSystem.Actions.Model
{
	public enum MethodType
	{
		Unknown,
		FacebookConnect,
		PurchaseHandler,
		ConversionFlow,
		ConversionData,
		TrsExchangePu,
		OpenOneRewardWidget,
		RestartApp,
		SendGift,
		RequestPermission,
		SequenceActions,
        BackToLobby,
		InboxRedemption,
		ShowGiftCenterInbox,
		ShowBffUnlockTooltip,
		CheckUpdateAndOpenQuestScreen,
		OpenDailyBonus,
		OpenMetaChallenge,
		OpenSystemApplicationSettings,
		GrantGiftAndOpenGiftCenter,
		ShowNativeRateUsPopup,
		OpenSystemUpdateSettings,
		ShowSyncAllFbFriendsPopup,
		ShowSyncFbFriendsPopup,
		OpenConnectPopup,
		OpenSideMenu,
		ShowDailyBonusTutorial
	}
}
