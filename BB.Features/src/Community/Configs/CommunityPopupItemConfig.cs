/*
 * Describes one community popup entry: icon state, message text, link target and analytics id.
 */
using JetBrains.Annotations;

namespace BB.Features.Community.Configs
{
    [UsedImplicitly]
    public class CommunityPopupItemConfig
    {
        public string IconState;
        public string Message;
        public string ExternalLink;
        public string InstrumentationId;
    }
}
