/*
 * Maps the round status DTO onto the module's own values: an info model holding the skin name,
 * null when the DTO is null, and a big-win tier read from a string field.
 */
using BB.Bingo.RoomModules.RoundStatus.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.RoundStatus.Common
{
    internal class RoundStatusDataConverter : IRoundStatusDataConverter
    {
        public RoundStatusInfoModel ToInfoModel(RoundStatusDto dto)
        {
            return dto == null ? null : new RoundStatusInfoModel(dto.skinName);
        }
        
        public BigWinType ToBigWinType(RoundStatusDto dto)
        {
            // A null DTO, or any string not listed here (matched case-sensitively), gives None.
            switch (dto?.bigWinType)
            {
                case "epicWin":
                    return BigWinType.EpicWin;
                case "gloriousWin":
                    return BigWinType.GloriousWin;
                case "royalWin":
                    return BigWinType.RoyalWin;
                case "bigWin":
                    return BigWinType.BigWin;
                default:
                    return BigWinType.None;
            }
        }
    }
}
