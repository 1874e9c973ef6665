/*
 * Pairs one composition module with the info provider that names its module id.
 * ModuleLifecycleController asks each bootstrapper IsApplicableFor with a model id, which is an
 * exact string comparison against the provider's Id. On a match it takes Modules, which always
 * yields just this one module.
 */
using System.Collections.Generic;
using BB.Features.Composition.Infra;
using JetBrains.Annotations;

namespace BB.Bingo.Room.Modules.Common
{
    internal sealed class ModuleBootstrapper<TInfoProvider> : IModuleBootstrapper
        where TInfoProvider : IModuleInfoProvider
    {
        private readonly TInfoProvider _moduleInfoProvider;
        private readonly ICompositionModule _module;

        public ModuleBootstrapper([NotNull] TInfoProvider moduleInfoProvider, [NotNull] ICompositionModule module)
        {
            _moduleInfoProvider = moduleInfoProvider;
            _module = module;
        }

        public bool IsApplicableFor(string moduleId)
        {
            return moduleId == _moduleInfoProvider.Id;
        }

        public IEnumerable<ICompositionModule> Modules
        {
            get
            {
                yield return _module;
            }
        }
    }
}
