/*
 * Plays the opening of a level in the saga popup and returns a disposable that undoes it. The card
 * is found by level number, then the postcard view for its theme is loaded, card scrolling is
 * blocked and the postcard is attached. A flow then scrolls to the card, requests the card's
 * entering animation and animates the popup. Disposing the result runs the same steps back in
 * reverse and then releases the postcard and the scroll block.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.HiddenObjects.Common.Resources;
using BB.Features.HiddenObjects.Minigame.Saga.Views;
using BB.Utils;
using Core.Utils;
using IAsyncDisposable = BB.Utils.IAsyncDisposable;

namespace BB.Features.HiddenObjects.Minigame.Saga.Common
{
    internal class HiddenObjectsSagaAnimator : IHiddenObjectsSagaAnimator
    {
        private readonly IHiddenObjectsViewFactory _hiddenObjectsViewFactory;

        public HiddenObjectsSagaAnimator(IHiddenObjectsViewFactory hiddenObjectsViewFactory)
        {
            _hiddenObjectsViewFactory = hiddenObjectsViewFactory;
        }

        public async Task<IAsyncDisposable> AnimateLevelAppearanceAsync(IHiddenObjectsSagaPopupView sagaPopupView, int levelNumber, CancellationToken token)
        {
            var cardsComponent    = sagaPopupView.CardsComponent;
            var tableModel        = cardsComponent.TableModel;
            // First throws if no card has this level number.
            var viewModel         = tableModel.Items.First(vm => vm.Number == levelNumber);
            var postcardView      = await _hiddenObjectsViewFactory.CreatePostcardViewAsync(viewModel.ThemeId, token);
            // Nothing has been set up yet, so an empty disposable lets callers dispose the result
            // without checking for cancellation.
            if (token.IsCancellationRequested || postcardView.IsCancelled)
            {
                // dispose despite cancellation
                postcardView.DisposeIfCompleted();
                return AsyncDisposable.Empty;
            }

            var unblockScrollDisposable  = cardsComponent.BlockScroll();
            var removePostcardDisposable = sagaPopupView.SetPostcardView(postcardView.Result);
            try
            {
                await new Flow(token, nameof(AnimateLevelAppearanceAsync))
                     .WithTask(() => cardsComponent.ScrollToAsync(tableModel.GetIndex(viewModel), token))
                     .WithTask(() => viewModel.RequestShowLevelAnimationAsync(true, token))
                     .WithTask(() => sagaPopupView.AnimateLevelAsync(true))
                     .Run();
            }
            catch
            {
                // Setup is undone in reverse order before the exception is rethrown.
                removePostcardDisposable.Dispose();
                unblockScrollDisposable.Dispose();
                throw;
            }
            // The teardown flow reuses the token passed to this call.
            return new AsyncDisposable(() => new Flow(token, $"{nameof(AnimateLevelAppearanceAsync)}.{nameof(AsyncDisposable)}")
                                            .WithTask(() => sagaPopupView.AnimateLevelAsync(false))
                                            .WithTask(() => viewModel.RequestShowLevelAnimationAsync(false, token))
                                            .WithVoid(removePostcardDisposable.Dispose)
                                            .WithVoid(unblockScrollDisposable.Dispose)
                                            .Run());
        }
    }
}
