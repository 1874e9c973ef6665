namespace BB.Features.Store.Impression
{
    /// <summary>
    /// Where the store was opened from, sent with impressions.
    /// </summary>
    public enum StoreSourceType
    {
        TopPanelClicked,
        MiniGameBalanceChecked,
        RoundBuyPowerUpsClicked,
        SlotsBuyCoinsClicked,
        ChefOpenStoreClicked,
        BlastBuyExtraPicksClicked,
        ColoringBalanceClicked,
        IacPurchaseCreditPurchaseCommit,
        ChatBuyEmotionsClicked,
        InventoryBuyCustomDauberClicked,
        FSDeepLinkPopupOpened,
        DeepLinkPopupOpened,
        CitySelectCardClicked,
        /// <summary>
        /// Used for openings caused inside the store itself, by a tab switch or an update.
        /// </summary>
        StoreTabSwitched,
        StoreUpdated,
        GiftCenterFromCoupon,
        PickPackBalanceClicked,
        HiddenObjectsBalanceClicked,
        CreateTeamClicked,
        PvpBalanceClicked,
        PassportBuyCustomDauberClicked,
        BingoGame,
        BundlesPurchasePopup,
        CardPurchase,
        FreeCoins,
        CornerExchange,
        // BB.App's Facelift balance widgets, which name no source of their own.
        Unknown,
        Default = Unknown,
        // BB.Bingo's room mini games open the store when the balance is short for the bet.
        Minigame = MiniGameBalanceChecked
    }
}
