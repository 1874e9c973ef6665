/*
 * Converts a select response DTO into a ChooseYourRewardSelectModel, the type the communication
 * service returns.
 */
using BB.Features.ChooseYourReward.Common.Communication.Dto;

namespace BB.Features.ChooseYourReward.Common.Communication
{
    internal interface IChooseYourRewardSelectModelConverter
    {
        ChooseYourRewardSelectModel Convert(ChooseYourRewardSelectResponseDto dto);
    }
}
