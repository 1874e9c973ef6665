/*
 * Lazily creates one label view per label whose "label_{Id}_cont" container exists under the given
 * container. Labels without a container are skipped. The scene is searched only while the result
 * is enumerated, and every enumeration builds new views.
 */
using System.Collections.Generic;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services
{
    internal class UnifiedProgressiveLabelViewsFactory : IUnifiedProgressiveLabelViewsFactory
    {
        private readonly IUnifiedProgressiveWidgetViewsFactory _widgetViewsFactory;

        public UnifiedProgressiveLabelViewsFactory(IUnifiedProgressiveWidgetViewsFactory widgetViewsFactory)
        {
            _widgetViewsFactory = widgetViewsFactory;
        }

        public IEnumerable<IUnifiedProgressiveLabelView> CreateLabels(ContainerNode container, UnifiedProgressiveData data)
        {
            foreach (var label in data.Labels)
            {
                // Label id 2 looks for "label_2_cont".
                var subjectName = $"label_{label.Id}_cont";
                var subject = container.FindById<ContainerNode>(subjectName);

                if (subject != null)
                {
                    yield return new UnifiedProgressiveLabelView(label.Id, subject, _widgetViewsFactory);
                }
            }
        }
    }
}
