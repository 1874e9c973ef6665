/*
 * Builds a Stamp from a DTO's city id and its receiving date converted to DateTime.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Passport.Models;
using BB.MonosyneExt;

namespace BB.Features.Passport.Converters
{
    public static class StampConverter
    {
        public static Stamp ToStamp(this StampDto dto)
        {
            return new Stamp(dto.city_id, dto.receiving_date.ToDateTime());
        }
    }
}
