/*
 * Authenticated collect request whose payload is an array of read-only string-to-string context
 * dictionaries.
 */
using BB.Features.Communication.Common.Model;
using System.Collections.Generic;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Communication.Dto
{
    internal class WheelCollectRequest : AuthenticatedRequest
    {
        public IReadOnlyDictionary<string, string>[] context;
    }
}
