/*
 * Outcome of the quests popup. The Cancel property gives a new cancelled result with no action;
 * the public constructor gives a non-cancelled result carrying a game link action.
 */
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.Quests.Common
{
    public class QuestsPopupResult
    {
        public readonly bool IsCancelled;
        public readonly GameLinkAction Action;

        private QuestsPopupResult()
        {
            IsCancelled = true;
        }
        
        public QuestsPopupResult(GameLinkAction action)
        {
            IsCancelled = false;
            Action = action;
        }
        
        public static QuestsPopupResult Cancel => new QuestsPopupResult();
    }
}
