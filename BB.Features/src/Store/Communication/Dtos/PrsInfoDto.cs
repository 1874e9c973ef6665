/*
 * Tier status and its display name, and a null instance converts to PrsInfoModel.Empty.
 */
using BB.Features.OneReward;

namespace BB.Features.Store.Communication.Dtos
{
    public class PrsInfoDto
    {
        public OneRewardTier tier_status;
        public string status_name_text;
    }
}
