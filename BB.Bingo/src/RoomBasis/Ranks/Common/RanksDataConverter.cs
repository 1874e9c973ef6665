/*
 * Maps the server ranks DTO onto RanksInfoModel, carrying over only the collapsed-list flag.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.RoomBasis.Ranks.Common.Models;

namespace BB.Bingo.RoomBasis.Ranks.Common
{
    internal class RanksDataConverter : IRanksDataConverter
    {
        public RanksInfoModel ToInfoModel(RanksDto dto)
        {
            return new RanksInfoModel(dto.isRankListCollapsed);
        }
    }
}
