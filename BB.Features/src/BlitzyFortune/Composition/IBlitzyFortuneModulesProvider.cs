/*
 * Returns a sequence of ICompositionModule objects for Blitzy Fortune's meta modules.
 */
using System.Collections.Generic;
using BB.Features.Composition.Infra;

namespace BB.Features.BlitzyFortune.Composition
{
    internal interface IBlitzyFortuneModulesProvider
    {
        IEnumerable<ICompositionModule> GetMetaModules();
    }
}
