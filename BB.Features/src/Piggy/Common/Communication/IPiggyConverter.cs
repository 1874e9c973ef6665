/*
 * Converts one PiggyDto into a PiggyInfoModel.
 */
using BB.Features.Models.Piggy;
using BB.Features.Piggy.Common.Communication.Dto;

namespace BB.Features.Piggy.Common.Communication
{
    public interface IPiggyConverter
    {
        PiggyInfoModel Convert(PiggyDto dto);
    }
}
