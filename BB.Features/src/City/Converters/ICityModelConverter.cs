/*
 * Declares the conversion from a static-data city DTO into the feature's CityModel.
 */
using BB.Features.City.Models;
using BB.Features.Communication.StaticData.Dto;

namespace BB.Features.City.Converters
{
    internal interface ICityModelConverter
    {
        CityModel ToCityModel(CityDto dto);
    }
}
