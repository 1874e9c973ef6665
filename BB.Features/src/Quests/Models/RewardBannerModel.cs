/*
 * Immutable pair of style models for a quest's reward banner, one kept as QuestStyleUi and the
 * other as BffStyleUi.
 */
using BB.Features.StyleUi.Common.Models;

namespace BB.Features.Quests.Models
{
    public class RewardBannerModel
    {
        public readonly StyleUiModel QuestStyleUi;
        public readonly StyleUiModel BffStyleUi;

        public RewardBannerModel(StyleUiModel questStyleUi, StyleUiModel bffStyleUi)
        {
            QuestStyleUi = questStyleUi;
            BffStyleUi = bffStyleUi;
        }
    }
}
