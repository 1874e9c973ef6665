/*
 * Store session id plus optional PRS info and status boost payloads.
 */
namespace BB.Features.Store.Communication.Dtos
{
    public class StoreDto
    {
        public string sessionUUID;

        public PrsInfoDto prs_info;

        public StatusBoostDto status_boost;
    }
}
