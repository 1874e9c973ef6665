/*
 * Carries a game link action from a quests screen element to whichever handler receives the event,
 * as a read-only payload set once in the constructor.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.QuestsV2.QuestsScreen.Common.Events
{
    internal class HandleGameLinkRequestEvent : IEvent
    {
        public readonly GameLinkAction GameLinkAction;

        public HandleGameLinkRequestEvent(GameLinkAction gameLinkAction)
        {
            GameLinkAction = gameLinkAction;
        }
    }
}
