/*
 * Maps quest item data to QuestTemplateView, both for plain quest models and for models paired
 * with a prebuilt description view.
 */
using BB.Features.Infra;
using BB.Features.Quests.Views;
using BB.UI.ModelView;

namespace BB.Features.Quests.Common
{
    public class QuestsBinding : DataViewBinding
    {
        public QuestsBinding(IScrollItemCache scrollItemCache) : base(scrollItemCache)
        {
            Bind<ItemData<QuestViewModel>, QuestTemplateView>();
            Bind<ItemViewData<QuestViewModel, IQuestDescriptionView>, QuestTemplateView>();
        }
    }
}
