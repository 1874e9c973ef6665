/*
 * Chef event that carries the position where a leaderboard class change animation starts, fixed
 * once the event is constructed.
 */
using Monosyne;

namespace BB.Features.Chef.Popup.Common.Events
{
    internal class ChefLeaderBoardRequestChangeClassAnimationEvent : ChefEvent
    {
        public readonly Vector2D StartAnimationPosition;

        public ChefLeaderBoardRequestChangeClassAnimationEvent(Vector2D startAnimationPosition)
        {
            StartAnimationPosition = startAnimationPosition;
        }
    }
}
