/*
 * Features request carrying one int field, eventIds.
 */
namespace BB.Features.Communication.Features.Model
{
    public class GetByEventIdRequest: FeaturesRequestBase
    {
        public int eventIds;
    }
}
