/*
 * Creates a gift center tooltip without arguments.
 */
using BB.Features.GiftCenter.Views;

namespace BB.Features.GiftCenter {
    public interface IGiftCenterTooltipFactory {
        IGiftCenterTooltip Create();
    }
}
