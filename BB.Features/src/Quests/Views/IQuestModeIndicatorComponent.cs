/*
 * Shows quest mode markers given a layout maximum and the quest's modes, or hides them.
 */
namespace BB.Features.Quests.Views
{
    public interface IQuestModeIndicatorComponent
    {
        void Show(int layoutMaxDisplayedModes, int[] questModelModes);

        void Hide();
    }
}
