/*
 * Opens the Blast save-up game from the featured dock when the player qualifies. ExecuteAsync
 * returns early if a SaveUp scene is already open. Otherwise it waits for the session update
 * service and rechecks the controller's stop token. It opens the game through
 * IOpenSaveUpGameCommand only when the data context is in eligibility mode with a pick available.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Blast.Common;
using BB.Features.Communication;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Commands;
using BB.Features.Utils;
using Telrania.BB.Ioc.Attributes;

namespace BB.Features.Blast.Commands {
    [Service]
    internal class ProcessBlastCommand : IProcessBlastCommand {
        private readonly IBlastDataContext _blastDataContext;
        private readonly IOpenSaveUpGameCommand _openSaveUpGameCommand;
        private readonly ISessionUpdateService _sessionUpdateService;
	    private readonly ISceneHolder _sceneHolder;

        public ProcessBlastCommand(
	        IBlastDataContext blastDataContext,
	        IOpenSaveUpGameCommand openSaveUpGameCommand,
	        ISessionUpdateService sessionUpdateService,
	        ISceneHolder sceneHolder) {
            _blastDataContext = blastDataContext;
            _openSaveUpGameCommand = openSaveUpGameCommand;
            _sessionUpdateService = sessionUpdateService;
	        _sceneHolder = sceneHolder;
        }

        public async Task ExecuteAsync(ControllerBase controller, IViewContext viewContext = null) {
	        // This check runs before any waiting, so a repeated request returns at once instead of
	        // opening the SaveUp scene again.
	        if (_sceneHolder.CheckIfOpened(FeatureSceneType.SaveUp)) {
		        return;
	        }
	        
            // Waiting here means the eligibility flags below are read only after the session
            // update finishes. The controller may have stopped in the meantime, which is why the
            // token is checked next.
            await _sessionUpdateService.WaitUpdateAsync();
            if (controller.StopToken.IsCancellationRequested) {
	            return;
            }

            if (_blastDataContext.IsEligibilityMode && _blastDataContext.IsPickAvailable) {
                await _openSaveUpGameCommand.ExecuteAsync(controller, SaveUpGameType.Blast, 
                    new SaveUpData(_blastDataContext.GameId), SaveUpGameSource.FeaturedDock, viewContext, controller.StopToken);
            }
        }
    }
}
