/*
 * Adds to IModules a check of whether it handles a given module id.
 */
using BB.Features.Composition.Infra;

namespace BB.Bingo.Room.Modules.Common
{
    internal interface IModuleBootstrapper : IModules
    {
        bool IsApplicableFor(string moduleId);
    }
}
