/*
 * Lists the composition modules that make up this feature: wheels, daily bonus, retention,
 * PrsDetails and the daily credits widget. Every read of Modules builds a fresh array of new
 * module instances, always in this order.
 */
using System.Collections.Generic;
using BB.Features.BlitzyFortune.Modules.DailyBonus.Composition;
using BB.Features.BlitzyFortune.Modules.DailyCreditsWidget.Composition;
using BB.Features.BlitzyFortune.Modules.PrsStatus.Composition;
using BB.Features.BlitzyFortune.Modules.Retention.Composition;
using BB.Features.BlitzyFortune.Modules.Wheels.Composition;
using BB.Features.Composition.Infra;

namespace BB.Features.BlitzyFortune.Modules
{
    internal class BlitzyFortuneModules : IModules
    {
        /// <summary>
        /// Because this is an expression-bodied property, a caller that enumerates it twice gets
        /// two separate sets of module objects.
        /// </summary>
        public IEnumerable<ICompositionModule> Modules => new ICompositionModule[]
        {
            new WheelsModule(),
            new DailyBonusModule(),
            new RetentionModule(),
            new PrsDetailsModule(),
            new DailyCreditsWidgetModule()
        };
    }
}
