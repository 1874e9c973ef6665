/*
 * Parsed external URL link holding the web address to open, handled at normal priority.
 */
using BB.Features.DeepLinks.Common;

namespace BB.Features.DeepLinks.ExternalUrl
{
    public class ExternalUrlInfo : DeepLinkInfoBase
    {
        public string Url;

        public override DeepLinkHandlingPriority HandlingPriority => DeepLinkHandlingPriority.Normal;
    }
}
