/*
 * Groups the meta event data for blast and for hidden objects in one object.
 */
using BB.Features.Blast.Common.Communication.Dto;

namespace BB.Features.Communication.User.Dto
{
    public class MetaEventsDto
    {
        public BlastMetaEventDto blast;
        public Authentication.Dto.HiddenObjectsMetaEventDto hiddenObjects;
    }
}
