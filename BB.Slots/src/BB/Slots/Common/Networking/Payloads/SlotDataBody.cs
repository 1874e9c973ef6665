/*
 * Slot data envelope with a success flag. Enumerate yields the features of its data, or an empty
 * sequence when either the data or its feature array is null, so callers can enumerate without
 * null checks.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication;
using BB.Features.FeaturedSystem.Dto;
using BB.Slots.Common.Networking.Models;

namespace BB.Slots.Common.Networking.Payloads
{
    public class SlotDataBody : IDataEnumerator<FeatureDto>
    {
        public bool success;
        public SlotDataModel data;


        public IEnumerable<FeatureDto> Enumerate()
        {
            return data?.features ?? Enumerable.Empty<FeatureDto>();
        }
    }
}
