/*
 * Declares a popup view whose result type is Unit, so finishing it carries no data. It is also
 * cancellable through ICancallable. Its reward item, avatar and text are set separately, and the
 * reward item size is exposed read-only.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.User.Avatar.Views;

namespace BB.Features.DeepLinks.Incentives.Views
{
    public interface IGiftNotSentView : IContentViewWithResult<Monosyne.Unit>, ICancallable
    {
        Monosyne.Size RewardItemSize { get; }

        void SetRewardItem(IContentView giftView);

        void SetUserAvatar(UserAvatarViewModel avatarModel);

        void SetText(string text);
    }
}
