/*
 * Lazily creates one quest view per quest whose "quest_{Tag}_cont" container exists under the
 * given container. Quests without a container are skipped. Each view gets the widget factory so it
 * can build its own widgets. Nothing is searched until the result is enumerated.
 */
using System.Collections.Generic;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services
{
    internal class UnifiedProgressiveQuestViewsFactory : IUnifiedProgressiveQuestViewsFactory
    {
        private readonly IUnifiedProgressiveWidgetViewsFactory _widgetViewsFactory;

        public UnifiedProgressiveQuestViewsFactory(IUnifiedProgressiveWidgetViewsFactory widgetViewsFactory)
        {
            _widgetViewsFactory = widgetViewsFactory;
        }

        public IEnumerable<IUnifiedProgressiveQuestView> CreateQuests(ContainerNode container, UnifiedProgressiveData data)
        {
            foreach (var quest in data.Quests)
            {
                // A quest tagged "a" looks for "quest_a_cont".
                var subjectName = $"quest_{quest.Tag}_cont";
                var subject = container.FindById<ContainerNode>(subjectName);

                if (subject != null)
                {
                    _widgetViewsFactory.CreateWidgets(subject);

                    yield return new UnifiedProgressiveQuestView(quest.Tag, subject, _widgetViewsFactory);
                }
            }
        }
    }
}
