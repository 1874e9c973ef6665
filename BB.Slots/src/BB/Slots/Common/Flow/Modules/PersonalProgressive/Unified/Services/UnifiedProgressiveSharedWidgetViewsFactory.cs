/*
 * Lazily yields a completion view when the container holds a "progress_complete" control node, and
 * an empty sequence otherwise.
 */
using System.Collections.Generic;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services
{
    internal class UnifiedProgressiveSharedWidgetViewsFactory : IUnifiedProgressiveSharedWidgetViewsFactory
    {
        public IEnumerable<IUnifiedProgressiveWidgetView> CreateWidgets(ContainerNode container)
        {
            var completionSymbol = container.FindById<ControlNode>("progress_complete");

            if (completionSymbol != null)
            {
                yield return new UnifiedProgressiveCompletionView(completionSymbol);
            }
        }
    }
}
