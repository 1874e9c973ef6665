/*
 * Maps the server's fake-daub DTO onto an immutable info model, copying the undaub flag and its
 * timeout in milliseconds unchanged.
 */
using BB.Bingo.RoomBasis.FakeDaub.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomBasis.FakeDaub.Common
{
    internal class FakeDaubDataConverter : IFakeDaubDataConverter
    {
        public FakeDaubInfoModel ConvertToInfoModel(FakeDaubDto dto)
        {
            return new FakeDaubInfoModel(dto.isUndaubActive, dto.undaubTimeoutMs);
        }
    }
}
