/*
 * Creates badge views. Text badges and free round badges are chosen by BadgeType, and boost badges
 * are built with or without a BoostType. Quest badges come from a QuestModel, and room event and
 * closing-soon badges take no arguments.
 */
using BB.Features.Badges.Views;
using BB.Features.Boosts.Models;
using BB.Features.Quests.Models;

namespace BB.Features.Badges.Common
{
    public interface IBadgeViewFactory
    {
        /// <summary>
        /// text defaults to an empty string when left out.
        /// </summary>
        ITextBadgeView CreateTextBadge(BadgeType badgeType, string text = "");

        IRoomEventBadgeView CreateRoomEventBadge();

        IFreeRoundBadgeView CreateFreeRoundBadge(BadgeType badgeType);

        IBoostBadgeView CreateBoostBadge();

        IBoostBadgeView CreateBoostBadge(BoostType boostType);

        IQuestBadgeView CreateQuestBadge(QuestModel model);

        IClosingSoonBadgeView CreateClosingSoonBadgeView();
    }
}
