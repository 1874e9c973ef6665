/*
 * Extends the module info provider with a tutorial model that can be read and written.
 */
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Modules.Tutorial.Models;

namespace BB.Features.Pvp.Duel.Modules.Tutorial
{
    internal interface IPvpTutorialInfoProvider : IPvpModuleInfoProvider
    {
        PvpTutorialModel Tutorial { get; set; }
    }
}
