/*
 * Lazily yields one widget view for each known child container found. The lookups go in a fixed
 * order: fly target, jackpot, progress bar, counter, then quest finish. Absent containers are
 * skipped, so the sequence holds between zero and five views. Each enumeration searches again and
 * builds new view instances.
 */
using System.Collections.Generic;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services
{
    internal class UnifiedProgressiveWidgetViewsFactory : IUnifiedProgressiveWidgetViewsFactory
    {
        public IEnumerable<IUnifiedProgressiveWidgetView> CreateWidgets(ContainerNode container)
        {
            var flyTargetCont = container.FindById<ContainerNode>("fly_target_cont");

            if (flyTargetCont != null)
            {
                yield return new UnifiedProgressiveFlyTargetView(flyTargetCont);
            }

            var jackpotCont = container.FindById<ContainerNode>("jackpot_cont");

            if (jackpotCont != null)
            {
                yield return new UnifiedProgressiveJackpotView(jackpotCont);
            }

            var barCont = container.FindById<ContainerNode>("progressbar_cont");

            if (barCont != null)
            {
                yield return new UnifiedProgressiveBarView(barCont);
            }

            var counterCont = container.FindById<ContainerNode>("counter_cont");

            if (counterCont != null)
            {
                yield return new UnifiedProgressiveCounterView(counterCont);
            }

            var finishCont = container.FindById<ContainerNode>("quest_finish_cont");

            if (finishCont != null)
            {
                yield return new UnifiedProgressiveFinishView(finishCont);
            }
        }
    }
}
