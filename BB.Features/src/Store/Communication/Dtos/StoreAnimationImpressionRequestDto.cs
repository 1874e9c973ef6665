/*
 * Authenticated request that reports an animation impression for a store tab as an integer.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Store.Communication.Dtos
{
    public class StoreAnimationImpressionRequestDto : AuthenticatedRequestBase
    {
        public int tab;
    }
}
