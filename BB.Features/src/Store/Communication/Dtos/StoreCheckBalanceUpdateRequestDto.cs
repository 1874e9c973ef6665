/*
 * Balance update request that carries only the authenticated base fields.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Store.Communication.Dtos
{
    public class StoreCheckBalanceUpdateRequestDto : AuthenticatedRequestBase
    {
    }
}
