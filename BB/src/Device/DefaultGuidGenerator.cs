/*
 * Returns a new random GUID on every call, with no device input.
 */
using System;

namespace BB.Device
{
    public class DefaultGuidGenerator : IGuidGenerator
    {
        public Guid GenerateGuid()
        {
            return Guid.NewGuid();
        }
    }
}
