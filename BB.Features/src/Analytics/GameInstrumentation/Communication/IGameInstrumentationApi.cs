/*
 * Sends custom and instrument-client events by name with string-keyed parameter dictionaries, each
 * awaited for a SendCustomEventResponse.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Features.Analytics.GameInstrumentation.Communication
{
    public interface IGameInstrumentationApi
    {
        Task<SendCustomEventResponse> SendCustomEventAsync(string eventName, IReadOnlyDictionary<string, object> parameters);

        Task<SendCustomEventResponse> SendInstrumentClientEventAsync(
            string eventName,
            IReadOnlyDictionary<string, object> eventParameters);
    }
}
