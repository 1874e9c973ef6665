/*
 * Provides no ruid: Get returns null for every endpoint passed in.
 */
using BB.Features.Ruid;

namespace BB.Features.Communication
{
    internal sealed class NullRuidProvider : IRuidProvider
    {
        public string Get(string endPoint)
        {
            return null;
        }
    }
}
