/*
 * Opens a popup for each choose-your-reward option in a reward list. Options come from top-level
 * rewards and from rewards nested one level inside containers. Every skin download is started at
 * once, then the downloads are awaited in list order. A popup is created only when its skin
 * downloaded and a modal game state was obtained; that state is disposed once the popup controller
 * has been created and added. Popups are therefore handled one after another, and cancelling the
 * controller's stop token ends the whole sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.ChooseYourReward.Popup;
using BB.Features.Models.Rewards;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using GameState = BB.Features.GameStates.GameState;
using IGameStateManager = BB.Features.GameStates.IGameStateManager;

namespace BB.Features.ChooseYourReward
{
    internal class HandleChooseYourRewardCommand : IHandleChooseYourRewardCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
        private readonly IGameStateManager _gameStateManager;

        public HandleChooseYourRewardCommand(
            ICreateControllerCommand createControllerCommand,
            IDownloadRemoteResourceCommand downloadRemoteResourceCommand,
            IGameStateManager gameStateManager)
        {
            _createControllerCommand = createControllerCommand;
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
            _gameStateManager = gameStateManager;
        }

        public async Task ExecuteAsync(
            ControllerBase controller,
            IViewContext viewContext,
            IReadOnlyCollection<RewardModel> rewards)
        {
            // Top-level choose-your-reward entries come first and nested ones after them; each
            // contributes its Options.ChooseYourReward model, and popups follow this order.
            var chooseYourRewardModels = rewards
                .Where(r => r.IsChooseYourReward())
                .Concat(GetContainerRewards(rewards))
                .Select(r => r.Options.ChooseYourReward)
                .ToArray();

            // Tasks are keyed by the options model, so equal models share one entry and the task
            // started last for that key is the one awaited.
            var downloadTasks = new Dictionary<ChooseYourRewardOptionsModel, Task<bool>>();

            // All downloads are started before any is awaited so they run concurrently; a later
            // popup's skin may already be ready when earlier popups finish.
            foreach (ChooseYourRewardOptionsModel chooseYourRewardModel in chooseYourRewardModels)
            {
                downloadTasks[chooseYourRewardModel] = _downloadRemoteResourceCommand.DownloadAsync(
                    chooseYourRewardModel.SkinPath,
                    DownloadSettings.Default,
                    controller.StopToken);
            }

            foreach (ChooseYourRewardOptionsModel chooseYourRewardModel in chooseYourRewardModels)
            {
                // Awaiting in list order means a slow first download holds back later popups even
                // if their skins are already downloaded.
                bool downloaded = await downloadTasks[chooseYourRewardModel];

                // Cancellation ends the whole method, not just this reward.
                if (controller.StopToken.IsCancellationRequested)
                    return;

                // A failed download skips only this reward's popup; the remaining rewards are
                // still processed.
                if (!downloaded)
                    continue;

                IOperationResult<IDisposable> modalState = await GetModalStateAsync(controller.StopToken);

                // When the modal state could not be obtained, this reward is skipped and the loop
                // moves on.
                if (!modalState.IsCompleted)
                    continue;

                // Disposing the result releases the modal state after the popup controller is
                // created; in the locked case it is a null disposable, so nothing is released.
                using (modalState.Result)
                {
                    // Checked again because waiting for the modal state can take time; break still
                    // disposes the state through the using block.
                    if (controller.StopToken.IsCancellationRequested)
                        break;

                    await _createControllerCommand.CreateAndAddControllerAsync<
                        ChooseYourRewardPopupController,
                        ChooseYourRewardOptionsModel,
                        Unit>(
                        controller,
                        chooseYourRewardModel,
                        viewContext: viewContext);
                }
            }
        }

        /// <summary>
        /// If the game state manager is already locked, an already completed result wrapping a
        /// no-op disposable is returned, so the popup goes ahead without taking
        /// BlockFeaturedSystem; otherwise the method waits for that modal state and sets it,
        /// honouring the token.
        /// </summary>
        private Task<IOperationResult<IDisposable>> GetModalStateAsync(CancellationToken token)
        {
            return _gameStateManager.IsLocked
                ? Task.FromResult(new OperationResult<IDisposable>(Disposable.NullDisposable)).AsInterfaceAsync()
                : _gameStateManager.WaitAndSetModalStateAsync(GameStates.GameState.BlockFeaturedSystem, token).AsInterfaceAsync();
        }

        /// <summary>
        /// Only one level of nesting is searched: a container holding [coins, choose-A] yields
        /// choose-A, but a choose-your-reward inside a container inside a container is not found.
        /// </summary>
        private static IEnumerable<RewardModel> GetContainerRewards(IReadOnlyCollection<RewardModel> rewards)
        {
            return rewards
                .Where(r => r.ContainsChooseYourReward())
                .SelectMany(c => c.Options.Rewards)
                .Where(r => r.IsChooseYourReward());
        }
    }
}
