/*
 * Maps string keys to LoadCityDto, with rewards left as untyped object elements.
 */
using System.Collections.Generic;

namespace BB.Features.Communication.Authentication.Dto
{
    public class DynamicCityCollectionDto
    {
        public Dictionary<string, LoadCityDto> loadCities;

        public object[] rewards;
    }
}
