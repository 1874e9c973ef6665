/*
 * Creates the quest-complete popup through the shared popup command and repackages its outcome.
 * The caller gets an empty result when creation was cancelled, or a result holding the popup
 * otherwise.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Quests.Views;
using Core;

namespace BB.Features.Quests
{
    public class QuestCompletePopUpFactory : IQuestCompletePopUpFactory
    {
        private readonly IShowPopupCommand _showPopupCommand;

        public QuestCompletePopUpFactory(IShowPopupCommand showPopupCommand)
        {
            _showPopupCommand = showPopupCommand;
        }

        public async Task<OperationResult<IQuestCompletePopUp>> CreateAsync(IViewContext viewContext, CancellationToken token, OverlaySettings overlaySettings)
        {
            return await CreateAsync<QuestCompletePopUp>(viewContext, token, overlaySettings);
        }

        /// <summary>
        /// The generic overload fixes the concrete view type, and the public method always passes
        /// QuestCompletePopUp. Only the popup instance is passed on; the popup's bool result type
        /// is not exposed to the caller.
        /// </summary>
        private async Task<OperationResult<IQuestCompletePopUp>> CreateAsync<T>(IViewContext viewContext, CancellationToken token, OverlaySettings overlaySettings) where T : IQuestCompletePopUp
        {
            var operation = await _showPopupCommand.CreatePopupAsync<T, bool>(viewContext, token, overlaySettings);

            // The parameterless OperationResult is the cancelled form, so callers must check
            // IsCancelled before reading Result.
            return operation.IsCancelled
                ? new OperationResult<IQuestCompletePopUp>()
                : new OperationResult<IQuestCompletePopUp>(operation.Result);
        }
    }
}
