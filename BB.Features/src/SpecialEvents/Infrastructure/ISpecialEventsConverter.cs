/*
 * Turns the GetActiveSpecialEventsResponse DTO into a read-only list of SpecialEventModelBase
 * models.
 */
using System.Collections.Generic;
using BB.Features.SpecialEvents.Communication;

namespace BB.Features.SpecialEvents.Infrastructure
{
    internal interface ISpecialEventsConverter
    {
        IReadOnlyList<SpecialEventModelBase> ToModels(GetActiveSpecialEventsResponse dto);
    }
}
