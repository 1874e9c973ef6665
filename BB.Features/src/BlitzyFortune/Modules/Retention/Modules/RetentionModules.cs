/*
 * Registers the retention area's composition modules: retention progress, fish tank and cat.
 */
using BB.Features.BlitzyFortune.Modules.Retention.Modules.Cat.Composition;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Composition;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Composition;
using BB.Features.Composition.Infra;
using System.Collections.Generic;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules
{
    internal class RetentionModules : IModules
    {
        /// <summary>
        /// Each read of this property builds a new array of new module instances, always in this
        /// order.
        /// </summary>
        public IEnumerable<ICompositionModule> Modules => new ICompositionModule[]
        {
            new RetentionProgressModule(),
            new FishTankModule(),
            new CatModule(),
        };
    }
}
