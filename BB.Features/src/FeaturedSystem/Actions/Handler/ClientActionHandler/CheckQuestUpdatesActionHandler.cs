/*
 * Routes the CheckUpdateAndOpenQuestScreen client method to the quest-update command, passing on
 * the controller and view context; the action's own data is not read.
 */
namespace BB.Features.FeaturedSystem.Actions.Handler.ClientActionHandler
{
    using BB.Controllers;
    using BB.Features.FeaturedSystem.Actions.Model;
    using BB.Features.Quests.Commands;
    using System.Threading.Tasks;

    public class CheckQuestUpdatesActionHandler : IClientMethodHandler
    {
        private readonly ICheckQuestUpdatesCommand _checkQuestUpdatesCommand;

        public CheckQuestUpdatesActionHandler(ICheckQuestUpdatesCommand checkQuestUpdatesCommand)
        {
            _checkQuestUpdatesCommand = checkQuestUpdatesCommand;
        }

        public bool CanHandle(MethodType methodType)
        {
            return methodType == MethodType.CheckUpdateAndOpenQuestScreen;
        }

        /// <summary>
        /// Returns the command's task unchanged, so anything awaiting this handler waits for the
        /// quest check to finish.
        /// </summary>
        public Task HandleAsync(ClientMethodAction action, ControllerBase controller, IViewContext viewContext)
        {
            return _checkQuestUpdatesCommand.ExecuteAsync(controller, viewContext);
        }
    }
}
