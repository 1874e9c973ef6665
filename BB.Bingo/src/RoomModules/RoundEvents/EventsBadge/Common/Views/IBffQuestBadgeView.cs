using BB.Assets;
using BB.Features.Badges.Views;
using Monosyne;
using System;

namespace BB.Bingo.RoomModules.RoundEvents.EventsBadge.Common.Views
{
    /// <summary>
    /// Quest badge carrying a reward view and a styled reward banner. The two sizes give the space
    /// reserved for each, so content can be fitted to them.
    /// </summary>
    internal interface IBffQuestBadgeView : IQuestBadgeView, IDisposable
    {
        /// <summary>
        /// Размер вознаграждения.
        /// </summary>
        Size RewardSize { get; }

        /// <summary>
        /// Размер баннера вознаграждения со стилем.
        /// </summary>
        Size StyledRewardBannerSize { get; }

        /// <summary>
        /// Устанавливает представление вознаграждения.
        /// </summary>
        /// <param name="rewardView">Представление вознаграждения.</param>
        /// <param name="description">Описание вознаграждения.</param>
        void SetRewardView(IContentView rewardView, string description);

        /// <summary>
        /// Устанавливает представление баннера вознаграждения со стилем.
        /// </summary>
        /// <param name="rewardView">Представление.</param>
        void SetStyledRewardBanner(IContentView rewardView);
    }
}
