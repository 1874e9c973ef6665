/*
 * Registers the city-preview services. The preview facade is chosen between
 * LegacyCityPreviewFacade and FromActiveCitiesCityPreviewFacade by whether the GameSession's
 * ActiveCities map is null. The room-ticket preview filter is added as a reward filter, and the
 * preview-status update is registered as a post-map-load command.
 */
using BB.Features.Communication;
using BB.Features.Composition.Infra;
using BB.Features.Map;
using BB.Features.Rewards;
using Ioc;

namespace BB.Features.CityPreview.Composition
{
    internal class CityPreviewModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.RegisterBasedOnCondition<ICityPreviewFacade, LegacyCityPreviewFacade, FromActiveCitiesCityPreviewFacade>(
                c => c.Resolve<GameSession>().ActiveCities == null);
            
            builder.Register<IRewardFilter, CanShowRoomTicketByPreviewRewardFilter>();

            builder.Register<IPostMapLoadCommand, UpdateUserPreviewStatusCommand>();
        }
    }
}
