/*
 * Adds the gradual-unlock progress bar to the level-up popup as a decoration, but only while some
 * feature is still locked. CreateAsync wraps the popup model's levels and the config's animation
 * duration in a parameters object. It then asks the create-controller command to build a
 * GradualUnlockProgressBarController on the given canvas.
 */
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Scene.V3;
using BB.Commands;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.LevelUp.Infrastructure;
using BB.Features.LevelUp.Models;
using BB.Features.LevelUp.Views;
using BB.Controllers;
using BB.Utils;
using Core;

namespace BB.Features.GradualUnlock.LevelUp.Infrastructure
{
    class GradualUnlockProgressBarDecorationFactory : ILevelUpPopupDecorationFactory
    {
        private readonly IGradualUnlockAtLevelFacade _facade;
        private readonly ICreateControllerCommand _createControllerCommand;

        public GradualUnlockProgressBarDecorationFactory(IGradualUnlockAtLevelFacade facade,
            ICreateControllerCommand createControllerCommand)
        {
            _facade = facade;
            _createControllerCommand = createControllerCommand;
        }

        public Task<OperationResult<ControllerBase>> CreateAsync(LevelUpPopupModel model, LevelUpPopupConfig config, ContainerNode canvas, 
            CancellationToken token)
        {
            // When nothing is locked, no controller is created and a default-constructed
            // OperationResult is returned.
            if (!_facade.HasAnyLockedFeatures)
                return Task.FromResult(new OperationResult<ControllerBase>());
            
            var parameters = new GradualUnlockProgressBarControllerParameters(model.Levels, config.progressBarActionDuration);

            // The typed controller result is converted to ControllerBase through
            // AsCovariantSafeAsync to match the interface's return type.
            return _createControllerCommand.CreateControllerAsync<GradualUnlockProgressBarController, GradualUnlockProgressBarControllerParameters>(parameters, canvas: canvas, token: token)
                .AsCovariantSafeAsync<ControllerBase, GradualUnlockProgressBarController>(token);
        }
    }
}
