/*
 * Request body for all three craft calls: the session id plus craftId.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Craft.Common.Communication.Contract
{
    internal class CraftRequestDto : AuthenticatedRequestBase
    {
        public int craftId;
    }
}
