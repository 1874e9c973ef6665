/*
 * Finds the first brag-info feed post of a given event type. It returns false with a null model
 * when BragInfoAction is absent or when no post has that type.
 */
using System.Linq;
using BB.Features.Feed.Model;

namespace BB.Slots.Common.Networking.Models.Machine
{
    public static class MachineActionsExt
    {
        public static bool TryGetFeedpostInfo(this MachineActionsModel actions, FeedpostEventType eventType, out FeedpostModel model)
        {
            if (actions.HasBragInfoActions)
            {
                model = actions.BragInfoAction.BragInfo.FirstOrDefault(i => i.Type == eventType);
                return model != null;
            }

            model = null;
            return false;
        }
    }
}
