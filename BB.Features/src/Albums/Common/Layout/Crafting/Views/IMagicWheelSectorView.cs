/*
 * One wheel sector: it shows an amount and holds a reward slot that is filled by the icon, joker,
 * chest or sticker setter. Removing the reward hands the current reward view back to the caller.
 * The reward animates asynchronously under a token, and the icon container's size is exposed.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Albums.Common.Stickers.Views;

namespace BB.Features.Albums.Common.Layout.Crafting.Views
{
    public interface IMagicWheelSectorView
    {
        bool AmountVisible { set; }
        long Amount { set; }

        void SetIconReward(IContentView iconView);
        void SetJokerReward(IContentView jokerView);
        void SetChestReward(IContentView chestView);
        void SetStickerReward(IStickerContainerTemplateView stickerView);
        IContentView RemoveReward();
        Task AnimateRewardAsync(CancellationToken token);

        Monosyne.Size GetIconContainerSize();
    }
}
