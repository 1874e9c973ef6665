/*
 * Turns deep-link query parameters into an IncentiveInfo when they carry an incentive hash,
 * request ids, or both.
 */
using System.Collections.Generic;
using BB.Features.DeepLinks.Common;

namespace BB.Features.DeepLinks.Incentives
{
    public class IncentiveLinkParser : IDeepLinkParser
    {
        private const string IncentiveParamKey = "incentive";
        private const string IncentiveIdParamKey = "incentiveid";
        private const string RequestIdsKey = "request_ids";

        public bool TryParse(IReadOnlyDictionary<string, string> data, out DeepLinkInfoBase result)
        {
            // "incentive" wins over "incentiveid"; the second key is read only when the first is
            // absent.
            if (!data.TryGetValue(IncentiveParamKey, out string incentiveHash))
            {
                data.TryGetValue(IncentiveIdParamKey, out incentiveHash);
            }

            data.TryGetValue(RequestIdsKey, out string requestIds);
            // The link is rejected only when both values are missing or whitespace, so a link with
            // just request ids is accepted.
            if (string.IsNullOrWhiteSpace(incentiveHash) && string.IsNullOrWhiteSpace(requestIds))
            {
                result = null;
                return false;
            }

            // Request ids arrive comma-separated, e.g. "a,b" becomes two ids; when absent,
            // RequestIds stays null and the API later sends an empty array.
            result = new IncentiveInfo{IncentiveHash = incentiveHash, RequestIds = requestIds?.Split(',')};
            return true;
        }
    }
}
