using BB.Features.Infra;
using BB.Features.Quests.Common;
using BB.UI.ModelView;
using ContentSystem.Scenes;

namespace BB.Features.Quests.Views
{
    /// <summary>
    /// Scroll cell of one quest; it shows the quest's description view when given one.
    /// </summary>
    public interface IQuestTemplateView :
        IDataView<ItemData<QuestViewModel>>,
        IDataView<ItemViewData<QuestViewModel, IQuestDescriptionView>>,
        IDisposableOwner
    {
    }
}
