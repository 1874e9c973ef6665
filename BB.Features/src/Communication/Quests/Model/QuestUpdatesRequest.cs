/*
 * Check-updates request for quests; it holds only the inherited session id.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.Quests.Model
{
    public class QuestUpdatesRequest : AuthenticatedRequestBase
    {
    }
}
