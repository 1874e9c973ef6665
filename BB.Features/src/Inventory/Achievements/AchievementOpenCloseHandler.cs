/*
 * Toggles the selected achievement entry open or closed and closes every other entry, so at most
 * one entry stays open after each call.
 */
namespace BB.Features.Inventory.Achievements
{
    using BB.Features.Inventory.Achievements.Models;
    using Monosyne.MVC;

    public class AchievementOpenCloseHandler : IAchievementOpenCloseHandler
    {
        public void Handle(IDataModel model, AchievementViewModelBase[] viewModels, AchievementViewModelBase selectedViewModel)
        {
            // The open state is read before the loop because the loop may also reset the selected
            // entry, which would make it read false.
            var isOpen = selectedViewModel.IsOpen;

            foreach (var viewModel in viewModels)
            {
                viewModel.IsOpen = false;
            }

            selectedViewModel.IsOpen = !isOpen;
        }
    }
}
