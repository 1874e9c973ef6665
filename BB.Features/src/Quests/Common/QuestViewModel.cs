/*
 * View model for one quest cell, carrying a game link action for that quest.
 */
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.Infra;

namespace BB.Features.Quests.Common
{
    public class QuestViewModel : ViewModelBase
    {
        public GameLinkAction Action;
    }
}
