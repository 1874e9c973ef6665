/*
 * Quest complete popup with a bool result that can be cancelled. It is set up with a mega-quest
 * flag and a description view.
 */
using BB.Assets;
using BB.Controllers;

namespace BB.Features.Quests.Views
{
    public interface IQuestCompletePopUp : IContentViewWithResult<bool>, ICancallable
    {
        void SetQuest(bool isMegaQuest, IQuestDescriptionView questDescriptionView);
    }
}
