/*
 * Choose-your-reward API with two calls; both take a uuid and an option id and return the same
 * select response DTO type.
 */
using System.Threading.Tasks;
using BB.Features.ChooseYourReward.Common.Communication.Dto;

namespace BB.Features.ChooseYourReward.Common.Communication
{
    internal interface IChooseYouRewardApi
    {
        Task<ChooseYourRewardSelectResponseDto> SelectAsync(string uuid, int optionId);

        Task<ChooseYourRewardSelectResponseDto> GetSelectResponseAsync(string uuid, int optionId);
    }
}
