/*
 * Declares conversion of a TitleIndicatorDto into a TitleIndicatorModel.
 */
using BB.Features.Store.Communication.Dtos;

namespace BB.Features.Store.Models
{
    internal interface ITitleIndicatorModelConverter
    {
        TitleIndicatorModel Convert(TitleIndicatorDto dto);
    }
}
