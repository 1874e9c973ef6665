/*
 * Request body for applying a pass: the authenticated base plus a collection id.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.CollectionPass.Common.Communication.Dto
{
    public class CollectionPassApplyPassRequestDto : AuthenticatedRequestBase
    {
        public int collectionId;
    }
}
