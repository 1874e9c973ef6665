/*
 * Declares the Lights On path resolver, which returns the optional bundle ids as a read-only
 * collection.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.LightsOn.Common
{
    internal interface ILightsOnPathResolver
    {
        IReadOnlyCollection<string> GetOptionalBundleIds();
    }
}
