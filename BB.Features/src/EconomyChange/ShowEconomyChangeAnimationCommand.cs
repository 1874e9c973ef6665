/*
 * Loads the economy change popup and its two effects, then plays the popup in a placeholder. It
 * finishes when the popup raises GlowAnimationPlayed. Loading happens under the optional loading
 * overlay, which is released before anything is shown. Showing runs as a detached async void call
 * that always removes and disposes the popup at the end. The awaited result therefore depends on
 * the glow event and the token, not on the show animation completing.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.MonosyneExt;
using BB.UnitOfWork;
using Core.Utils;
using Monosyne.Scene.V3;
using IDisposable = System.IDisposable;

namespace BB.Features.EconomyChange
{
    internal class ShowEconomyChangeAnimationCommand : IShowEconomyChangeAnimationCommand
    {
        private readonly IEconomyChangePathResolver _economyChangePathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        
        public ShowEconomyChangeAnimationCommand(
            IEconomyChangePathResolver economyChangePathResolver,
            ICreateResourceCommand createResourceCommand)
        {
            _economyChangePathResolver = economyChangePathResolver;
            _createResourceCommand = createResourceCommand;
        }
        
        public async Task ExecuteAsync(
            ContainerNode placeHolder, 
            EconomyChangeAnimationSource source, 
            CancellationToken token,
            IDisposable loadingOverlay = null)
        {
            IEconomyChangeAnimationComponent animation;
            UiControl glowEffect;
            UiControl coinsEffect;
            
            // A using block accepts a null overlay. The overlay is disposed as soon as loading
            // ends, on both the cancelled path and the successful path.
            using (loadingOverlay)
            {
                // The popup, glow and coins resources are requested together through
                // TransactionsFacade, each with the same token and the default download settings.
                var resourcesResult = await TransactionsFacade.CreateAllOrDisposeAsync(() =>
                    _createResourceCommand.ExecuteAsync<IEconomyChangeAnimationComponent>(_economyChangePathResolver.GetEconomyChangeAnimationPath(source),
                        DownloadSettings.Default, token), () =>
                        _createResourceCommand.ExecuteAsync<UiControl>(
                            _economyChangePathResolver.GetEconomyChangeAnimationGlowEffectsPath(), DownloadSettings.Default, token), () =>
                        _createResourceCommand.ExecuteAsync<UiControl>(
                            _economyChangePathResolver.GetEconomyChangeAnimationCoinsEffectsPath(), DownloadSettings.Default, token),
                    token);
            
                // On cancellation the method returns before anything is added to the placeholder.
                if (resourcesResult.IsCancelled)
                {
                    return;
                }
            
                (animation, glowEffect, coinsEffect) = resourcesResult.Result;
            }
            
            // Both effects must be added before ShowAsync, because ShowAsync uses the state
            // holders that these calls store.
            animation.AddGlowEffect(glowEffect);
            animation.AddCoinsEffect(coinsEffect);
            
            // The subscription is made before the popup is shown, so a "glow_finished" raised
            // early in the show is not missed.
            var executionTask = TaskUtils.FromEventSafe(
                s => animation.GlowAnimationPlayed += s,
                s => animation.GlowAnimationPlayed -= s,
                token);
            
            // This call is not awaited. It returns at its first await, and cleanup runs later
            // inside ShowAnimation.
            ShowAnimation(placeHolder, animation, token);
            
            // Completion follows the glow event, or the token through FromEventSafe, so it can
            // come before the popup is removed.
            await executionTask;
        }

        /// <summary>
        /// Because this is async void, callers cannot observe its completion or its exceptions. The
        /// finally block is its only cleanup.
        /// </summary>
        private static async void ShowAnimation(ContainerNode placeholder, IEconomyChangeAnimationComponent animation, CancellationToken token)
        {
            try
            {
                placeholder.AddChild(animation);
                await animation.ShowAsync().WithFastCancellationSafe(token);
            }
            finally
            {
                // The animation is removed from the placeholder and disposed even when the show is cancelled.
                placeholder.RemoveChild(animation);
                animation.Dispose();
            }
        }
    }
}
