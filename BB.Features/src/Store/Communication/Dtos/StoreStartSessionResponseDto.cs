/*
 * Session start response: the full update response plus view configuration.
 */
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Store.Communication.Dtos
{
    public class StoreStartSessionResponseDto : StoreCheckUpdateResponseDto
    {
        public StoreViewConfigDto view_config;
    }
}
