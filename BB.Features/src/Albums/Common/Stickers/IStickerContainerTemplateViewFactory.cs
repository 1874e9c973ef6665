/*
 * Creates sticker container template views with a visualization config. They are built either from
 * an album id or from a reward model, each with an optional size. Scroll-item views are built from
 * an album id and take no size argument.
 */
using BB.Features.Albums.Common.Stickers.Views;
using BB.Features.Models.Rewards;
using Monosyne;

namespace BB.Features.Albums.Common.Stickers
{
    public interface IStickerContainerTemplateViewFactory
    {
        /// <summary>
        /// Size is optional and defaults to default(Size) when left out; the same holds for the
        /// reward overload.
        /// </summary>
        IStickerContainerTemplateView Create(
            int albumId,
            StickerViewElementsVisualizationConfig config,
            Size size = default);

        IStickerContainerTemplateView Create(
            RewardModel rewardModel,
            StickerViewElementsVisualizationConfig config,
            Size size = default);

        IStickerContainerTemplateView CreateScrollItem(
            int albumId,
            StickerViewElementsVisualizationConfig config);
    }
}
