/*
 * Named, shared presets of sticker view element switches for the screens that show stickers. Each
 * preset is a single static instance built once. Its fields are public and writable, so changing
 * one through any reference changes it for every screen that reads that preset. Flags not listed
 * stay false, and no preset sets a custom appearance animation.
 */
namespace BB.Features.Albums.Common.Stickers
{
    public static class StickerViewPredefinedParameters
    {
        /// <summary>
        /// The general preset shows amount, glow, new flag, rarity, request and tradability, with
        /// no shadow, title or index.
        /// </summary>
        public static readonly StickerViewElementsVisualizationConfig Default = new StickerViewElementsVisualizationConfig
        {
            WithAmount = true,
            WithGlow = true,
            WithNew = true,
            WithRarity = true,
            WithRequest = true,
            WithTradability = true
        };

        /// <summary>
        /// The only preset with a title and background glow, and it omits amount and request.
        /// </summary>
        public static readonly StickerViewElementsVisualizationConfig StickerCollect = new StickerViewElementsVisualizationConfig
        {
            WithNew = true,
            WithRarity = true,
            WithTradability = true,
            WithStatic = true,
            WithTitle = true,
            WithBackgroundGlow = true
        };
        
        public static readonly StickerViewElementsVisualizationConfig StickerInfoPopup = new StickerViewElementsVisualizationConfig
        {
            WithRarity = true,
            WithTradability = true,
            WithAmount = true,
            WithNew = true,
            WithRequest = true,
            WithShadow = true
        };
        
        /// <summary>
        /// The user and friend set pages differ only in request versus gift; both show the index.
        /// </summary>
        public static readonly StickerViewElementsVisualizationConfig UserSetPage = new StickerViewElementsVisualizationConfig
        {
            WithRarity = true,
            WithTradability = true,
            WithAmount = true,
            WithNew = true,
            WithRequest = true,
            WithShadow = true,
            WithIndex = true
        };
        
        public static readonly StickerViewElementsVisualizationConfig FriendSetPage = new StickerViewElementsVisualizationConfig
        {
            WithRarity = true,
            WithTradability = true,
            WithAmount = true,
            WithNew = true,
            WithGift = true,
            WithShadow = true,
            WithIndex = true
        };
        
        /// <summary>
        /// Drops request and index from the user set page, while the friend view-only preset still
        /// keeps gift.
        /// </summary>
        public static readonly StickerViewElementsVisualizationConfig UserSetPageViewOnlyMode = new StickerViewElementsVisualizationConfig
        {
            WithRarity = true,
            WithTradability = true,
            WithAmount = true,
            WithNew = true,
            WithShadow = true
        };
        
        /// <summary>
        /// Same as FriendSetPage minus the index, so the gift element stays on in view-only mode.
        /// </summary>
        public static readonly StickerViewElementsVisualizationConfig FriendSetPageViewOnlyMode = new StickerViewElementsVisualizationConfig
        {
            WithRarity = true,
            WithTradability = true,
            WithAmount = true,
            WithNew = true,
            WithGift = true,
            WithShadow = true
        };
        
        public static readonly StickerViewElementsVisualizationConfig UserStickerInfo = new StickerViewElementsVisualizationConfig
        {
            WithRarity = true,
            WithTradability = true,
            WithAmount = true,
            WithNew = true,
            WithGlow = true,
            WithStatic = true,
            WithShadow = true
        };

        /// <summary>
        /// Unlike UserStickerInfo, amount, new flag and shadow are off here.
        /// </summary>
        public static readonly StickerViewElementsVisualizationConfig FriendStickerInfo = new StickerViewElementsVisualizationConfig
        {
            WithRarity = true,
            WithTradability = true,
            WithGlow = true,
            WithStatic = true,
        };

        /// <summary>
        /// The only preset with star glow, combined with rarity and the static element.
        /// </summary>
        public static readonly StickerViewElementsVisualizationConfig MagicWheelReward = new StickerViewElementsVisualizationConfig
        {
            WithRarity = true,
            WithStarGlow = true,
            WithStatic = true,
        };
    }
}
