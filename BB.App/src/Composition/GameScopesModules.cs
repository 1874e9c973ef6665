/*
 * Contributes the single ConfiguredScopeCompositionModule that Bootstrapper appends after the app
 * modules. A new instance is yielded on each enumeration.
 */
using System.Collections.Generic;
using BB.Features.Composition;
using BB.Features.Composition.Infra;

namespace BB.App.Composition
{
    internal sealed class GameScopesModules : IModules
    {
        public IEnumerable<ICompositionModule> Modules
        {
            get
            {
                yield return new ConfiguredScopeCompositionModule();
            }
        }
    }
}
