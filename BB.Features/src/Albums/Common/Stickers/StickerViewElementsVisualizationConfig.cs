/*
 * Holds on/off switches for the optional parts of a sticker view, plus an optional custom
 * appearance animation name; any field left unset stays false or null.
 */
namespace BB.Features.Albums.Common.Stickers
{
    public class StickerViewElementsVisualizationConfig
    {
        public bool WithAmount;
        public bool WithRequest;
        public bool WithGift;
        public bool WithNew;
        public bool WithRarity;
        public bool WithTradability;
        public bool WithGlow;
        public bool WithStarGlow;
        public bool WithStatic;
        public bool WithShadow;
        public bool WithTitle;
        public bool WithBackgroundGlow;
        public string WithCustomAppearanceAnimation;
        public bool WithIndex;
    }
}
