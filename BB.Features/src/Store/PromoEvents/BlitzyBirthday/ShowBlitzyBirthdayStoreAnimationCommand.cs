/*
 * Loads the Blitzy Birthday main view and its effect layer together, nests the effect inside the
 * view, and plays the animation in a caller-supplied placeholder. Both objects are then detached
 * and disposed. The returned flag tells the popup strategy whether a showing actually took place,
 * which decides whether a count is consumed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Store.PromoEvents.BlitzyBirthday.Views;
using BB.MonosyneExt;
using BB.UnitOfWork;
using BB.Utils;
using Core.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Store.PromoEvents.BlitzyBirthday
{
    internal class ShowBlitzyBirthdayStoreAnimationCommand : IShowBlitzyBirthdayStoreAnimationCommand
    {
        private readonly IBlitzyBirthdayPathResolver _blitzyBirthdayPathResolver;
        private readonly IAsyncUiFactory _asyncUiFactory;
        private readonly IErrorHandler _errorHandler;

        public ShowBlitzyBirthdayStoreAnimationCommand(
            IBlitzyBirthdayPathResolver blitzyBirthdayPathResolver,
            IAsyncUiFactory asyncUiFactory,
            IErrorHandler errorHandler)
        {
            _blitzyBirthdayPathResolver = blitzyBirthdayPathResolver;
            _asyncUiFactory = asyncUiFactory;
            _errorHandler = errorHandler;
        }
        
        public async Task<bool> ExecuteAsync(ContainerNode placeHolder, CancellationToken token)
        {
            // The two UI objects are created as one transaction. If either creation fails, the
            // factory name indicates that whatever was already created is disposed, and the result
            // is marked cancelled.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _asyncUiFactory.CreateAsync<IBlitzyBirthdayMainAnimationView>(
                    _blitzyBirthdayPathResolver.GetBlitzyBirthdayStoreAnimationMainPath(), true, token),
                () => _asyncUiFactory.CreateAsync<UiControl>(
                    _blitzyBirthdayPathResolver.GetBlitzyBirthdayStoreAnimationEffectPath(), true, token), token);

            if (result.IsCancelled)
            {
                // An error is reported only when creation failed without the token being
                // cancelled. A plain cancellation returns false silently.
                if (!token.IsCancellationRequested)
                    _errorHandler.Handle(new ReportableError(100714, "Cannot create Blitzy Birthday animation"));
                return false;
            }
            
            var (view, effect) = result.Result;
            
            // The effect is attached to the view's "effects_ph" container before the view enters
            // the placeholder.
            view.Container.AddChild(effect);

            // The finally block detaches and disposes both objects even if playback throws, and in
            // that case the exception still propagates and true is not returned.
            try
            {
                placeHolder.AddChild(view);
                await view.PlayAnimationAsync().WithFastCancellationSafe(token);
            }
            finally
            {
                placeHolder.RemoveChild(view);
                view.Container.RemoveChild(effect);
                effect.Dispose();
                view.Dispose();
            }

            return true;
        }
    }
}
