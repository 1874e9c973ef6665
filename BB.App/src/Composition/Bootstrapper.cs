/*
 * Flattens the framework, features, app and game-scope module groups into one sequence, in that
 * order. The getter builds a new array and a lazy SelectMany on every access.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features;
using BB.Features.Composition;
using BB.Features.Composition.Infra;

namespace BB.App.Composition
{
    public class Bootstrapper : IModules
    {
        public IEnumerable<ICompositionModule> Modules => new IModules[]
        {
            new FrameworkModules(),
            new FeaturesModules(),

            new AppModules(),
            new GameScopesModules(),
        }.SelectMany(m => m.Modules);
    }
}
