/*
 * A passport stamp: the id of a city and the date it was received.
 */
using System;

namespace BB.Features.Passport.Models
{
    public class Stamp
    {
        public int CityId;
        public DateTime ReceivingDate;

        public Stamp(int cityId, DateTime receivingDate)
        {
            CityId = cityId;
            ReceivingDate = receivingDate;
        }
    }
}
