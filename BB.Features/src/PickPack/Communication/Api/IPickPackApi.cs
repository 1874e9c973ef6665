/*
 * Raw pick-pack server calls keyed by id: get data, buy a pack, buy points, close, and send an
 * impression with a type string. The impression call returns no response.
 */
using BB.Features.PickPack.Communication.Dtos.BuyPack;
using BB.Features.PickPack.Communication.Dtos.GetData;
using BB.Features.SaveUpGame.Common.Dto;
using System.Threading.Tasks;

namespace BB.Features.PickPack.Communication.Api
{
    internal interface IPickPackApi
    {
        Task<GetDataResponse> GetDataAsync(int id);

        Task<BuyPackResponse> BuyPackAsync(int id, int packId);

        Task<SaveUpResponseDto> BuyPointsAsync(int id);

        Task<SaveUpResponseDto> CloseAsync(int id);

        Task SendImpressionAsync(int id, string type);
    }
}
