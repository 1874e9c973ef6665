/*
 * Response body wrapping a single FeatureDto for the boost widget; nothing in this class assigns
 * the field.
 */
using BB.Features.FeaturedSystem.Dto;
using Newtonsoft.Json;

namespace BB.Bingo.RoomModules.WomenSoccer.Common.Communication.Dto
{
    internal class GetBoostWidgetFeatureResponseDto
    {
        // ReSharper disable once UnassignedField.Global
        public FeatureDto feature;
    }
}
