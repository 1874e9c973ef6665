/*
 * Yields a single new BlitzyFortuneMetaModule each time the sequence is enumerated.
 */
using System.Collections.Generic;
using BB.Features.Composition.Infra;

namespace BB.Features.BlitzyFortune.Composition
{
    internal class BlitzyFortuneModulesProvider : IBlitzyFortuneModulesProvider
    {
        public IEnumerable<ICompositionModule> GetMetaModules()
        {
            yield return new BlitzyFortuneMetaModule();
        }
    }
}
