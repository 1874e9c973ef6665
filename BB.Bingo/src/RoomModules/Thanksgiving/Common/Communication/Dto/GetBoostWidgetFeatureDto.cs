/*
 * Request and response shapes for the boost-widget feature call. The response's feature may be
 * null, and the caller checks for that.
 */
namespace BB.Bingo.RoomModules.Thanksgiving.Common.Communication.Dto
{
    internal class GetBoostWidgetFeatureRequestDto : Features.Communication.Common.Model.AuthenticatedRequestBase
    {
        public int cityId;
    }

    internal class GetBoostWidgetFeatureResponseDto
    {
        public Features.FeaturedSystem.Dto.FeatureDto feature;
    }
}
