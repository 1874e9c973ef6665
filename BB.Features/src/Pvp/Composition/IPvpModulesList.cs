/*
 * Exposes the PvP modules as an enumerable sequence.
 */
using System.Collections.Generic;
using BB.Features.Pvp.Core.Modules;

namespace BB.Features.Pvp.Composition
{
    internal interface IPvpModulesList
    {
        IEnumerable<IPvpModule> Modules { get; }
    }
}
