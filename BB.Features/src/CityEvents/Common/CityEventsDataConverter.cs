/*
 * Extension that maps a server BlitzEventDto onto the client RoomEventModel that the city events
 * processor stores.
 */
using BB.Features.CityEvents.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Features.CityEvents.Common
{
    public static class CityEventsDataConverter
    {
        /// <summary>
        /// Each DTO field, including EventObject, is assigned directly to the model field of the
        /// same meaning, without checks, defaults or changes.
        /// </summary>
        public static RoomEventModel ToDataModel(this BlitzEventDto dto) =>
            new RoomEventModel
            {
                CityId = dto.city_id,
                EventId = dto.event_id,
                StartTime = dto.start_time,
                EndTime = dto.end_time,
                IsSilent = dto.is_silent,
                IsTimerEnabled = dto.is_timer_enabled,
                BlitzEventType = dto.blitz_event_type,
                SfsAware = dto.sfs_aware,
                Description1 = dto.description1,
                Description2 = dto.description2,
                Icon = dto.icon,
                Title = dto.title,
                Version = dto.version,
                ModeId = dto.mode_id,
                IsPromo = dto.is_promo,
                IsModeSectionPromo = dto.is_mode_section_promo,
                EventObject = dto.EventObject
            };
    }
}
