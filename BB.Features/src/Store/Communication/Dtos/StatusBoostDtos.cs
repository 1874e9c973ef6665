/*
 * Status boost payload, plus extensions that turn PRS and status boost payloads into models. The
 * status boost expiry is adjusted against the current server time.
 */
using BB.Features.Store.Models;
using BB.MonosyneExt;

namespace BB.Features.Store.Communication.Dtos
{
    public class StatusBoostDto
    {
        public string boost_text;

        public long expiration_time;
        
        public PrsInfoDto previous_tier;
    }

    public static class StoreDtoExtensions
    {
        public static TabPrsIndicatorModel ToModel(this PrsIndicatorDto dto)
        {
            return new TabPrsIndicatorModel(
                dto.indicator_text,
                dto.indicator_comment_text,
                dto.additional_indicator_text);
        }

        public static PrsInfoModel ToModel(this PrsInfoDto dto)
        {
            // Null input gives PrsInfoModel.Empty rather than null.
            return dto != null ? new PrsInfoModel(dto.tier_status, dto.status_name_text) : PrsInfoModel.Empty;
        }

        public static StatusBoostModel ToModel(this StatusBoostDto dto)
        {
            // A missing status boost yields null, while a missing previous_tier still becomes
            // PrsInfoModel.Empty.
            return dto != null
                ? new StatusBoostModel(
                    dto.boost_text,
                    dto.expiration_time.ToServerAdjustedDateTime(ServerTime.Now),
                    dto.previous_tier.ToModel())
                : null;
        }
    }
}
