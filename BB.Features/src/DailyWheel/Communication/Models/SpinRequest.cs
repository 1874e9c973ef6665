/*
 * Authenticated spin request adding a hash, a flow type and read-only instrumentation data, named
 * like the matching fields of DailyBonusWheelDto.
 */
using System.Collections.Generic;
using BB.Features.Communication.Common.Model;

namespace BB.Features.DailyWheel.Communication.Models
{
    public class SpinRequest : AuthenticatedRequestBase 
    {
        public string hash;
        public int flowType;
        public IReadOnlyDictionary<string, string> server_instrumentation_data;
    }
}
