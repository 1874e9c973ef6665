/*
 * A parsed incentive deep link holding the incentive hash and the request ids, handled at high
 * priority among deep links.
 */
using BB.Features.DeepLinks.Common;

namespace BB.Features.DeepLinks.Incentives
{
    public class IncentiveInfo : DeepLinkInfoBase
    {
        public string IncentiveHash;
        public string[] RequestIds;

        public override DeepLinkHandlingPriority HandlingPriority => DeepLinkHandlingPriority.High;
    }
}
