/*
 * Maps the server's Bingo 90 DTO to an info model, carrying over only its skin name.
 */
using BB.Bingo.RoomBasis.Bingo90.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.Bingo90.Common
{
    internal class Bingo90DataConverter : IBingo90DataConverter
    {
        public Bingo90InfoModel ToInfoModel(Bingo90Dto dto) => new Bingo90InfoModel(dto.skinName);
    }
}
