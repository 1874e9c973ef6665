/*
 * Opens the BlitzyFortune feature for a parent controller. While a spinner overlay is shown, it
 * requests the feature's startup data, initializes the shared context with it, preloads resources,
 * and finally creates and attaches the BlitzyFortuneController. Each stage is awaited in turn. The
 * run stops quietly after a cancelled request, a failed preload or a cancelled token. The overlay
 * and the child view context span the whole run, so both stay up until the controller has been
 * added or the run has ended.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Communication;
using BB.Features.BlitzyFortune.Controllers;
using BB.MonosyneExt;
using Core;
using Monosyne;

namespace BB.Features.BlitzyFortune
{
    internal class BlitzyFortuneBootstrapper : IBlitzyFortuneBootstrapper
    {
        private readonly IBlitzyFortuneContext _blitzyFortuneContext;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBlitzyFortuneCommunicationService _communicationService;
        private readonly IOverlayFactory _overlayFactory;
        private readonly Func<IBlitzyFortuneResourcesPreloader> _resourcesPreloaderFactory;
        
        public BlitzyFortuneBootstrapper(IBlitzyFortuneContext blitzyFortuneContext,
            ICreateControllerCommand createControllerCommand,
            IBlitzyFortuneCommunicationService communicationService,
            IOverlayFactory overlayFactory,
            Func<IBlitzyFortuneResourcesPreloader> resourcesPreloaderFactory)
        {
            _blitzyFortuneContext = blitzyFortuneContext;
            _createControllerCommand = createControllerCommand;
            _communicationService = communicationService;
            _overlayFactory = overlayFactory;
            _resourcesPreloaderFactory = resourcesPreloaderFactory;
        }
        
        public async Task RunAsync(ControllerBase controller, CancellationToken token)
        {
            var viewContext = controller.ViewContext;

            // Both usings wrap every early return, so the spinner overlay is dismissed and the
            // child context disposed on each exit path, exceptions included.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithFadeOverlay))
            using (var childContext = viewContext.CreateChild())
            {
                var bootstrapResult = await _communicationService.OpenBlitzyFortuneAsync(childContext, token);
                // Cancellation is checked on both the result and the token, so the context is
                // never initialized from a cancelled request.
                if (bootstrapResult.IsCancelled || token.IsCancellationRequested)
                {
                    return;
                }
                
                _blitzyFortuneContext.Initialize(bootstrapResult.Result);
                
                // A new preloader comes from the factory on every run, and only after the context
                // has been initialized.
                var resourcesPreloader = _resourcesPreloaderFactory();
                var resourcesLoaded = await resourcesPreloader.PreloadAsync(childContext, token);
                if (!resourcesLoaded || token.IsCancellationRequested)
                {
                    return;
                }
                
                await _createControllerCommand.CreateAndAddControllerAsync<BlitzyFortuneController, Unit>(
                    controller, cancellationToken: token);
            }
        }
    }
}
