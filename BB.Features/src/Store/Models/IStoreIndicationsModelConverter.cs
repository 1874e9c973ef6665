using BB.Features.Store.Communication.Dtos;

namespace BB.Features.Store.Models
{
    /// <summary>
    /// Provide converter from dto to model for info about discount and titles
    /// </summary>
    internal interface IStoreIndicationsModelConverter
    {
        /// <summary>
        /// Builds the discount and title indications from the server dto.
        /// </summary>
        IndicationsModel Convert(DiscountIndicationsDto dto);
    }
}
