/*
 * Authenticated request that names a city by id when asking for the boost widget feature.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Bingo.RoomModules.WomenSoccer.Common.Communication.Dto
{
    internal class GetBoostWidgetFeatureRequestDto : AuthenticatedRequestBase
    {
        // ReSharper disable once NotAccessedField.Global
        public int cityId;
    }
}
