/*
 * Declares a content view configured only from reward container options.
 */
using BB.Assets;
using Monosyne;

namespace BB.Features.Rewards.Views.RewardContainer.MissingSticker
{
    public interface IMissingStickerView : IContentView
    {
        void Configure(RewardContainerOptions options);
    }
}
