/*
 * Plays the collection-pass use animation. It creates the animation view and, if the animation
 * content provides an item size, builds the collection item view. That view goes into the card or
 * puzzle placeholder, and the animation runs from the side matching the pass button's position.
 * The controller completes with Unit.Nothing whether the view creation is cancelled, the animation
 * throws, or it finishes, and the animation view is disposed after use.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.CollectionPass.Common;
using BB.Features.CollectionPass.UseAnimation.Views;
using BB.Features.City.Models;
using BB.Features.Inventory.CollectionItems.Description.Views;
using BB.Features.Inventory.CollectionItems.Description.Views.Buttons;
using BB.Features.Rewards;
using BB.Utils;
using Core;
using Monosyne;

namespace BB.Features.CollectionPass.UseAnimation
{
    public class UseCollectionPassController : ControllerWithResultBase<Unit>
    {
        private readonly Parameters _parameters;
        private readonly ICollectionPassViewFactory _collectionPassViewFactory;
        private readonly ICollectionItemViewFactory _collectionItemViewFactory;

        public UseCollectionPassController(Parameters parameters, ICollectionPassViewFactory collectionPassViewFactory, ICollectionItemViewFactory collectionItemViewFactory)
        {
            _parameters = parameters;
            _collectionPassViewFactory = collectionPassViewFactory;
            _collectionItemViewFactory = collectionItemViewFactory;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        { }

        protected override async void OnStart()
        {
            OperationResult<ICollectionPassUseAnimationView> result = await _collectionPassViewFactory.CreateCollectionPassUseAnimationViewAsync(StopToken);
            // A view created after the controller died or was cancelled is disposed without being
            // shown.
            if (result.IsCancelled || IsControllerDead)
            {
                result.DisposeIfCompleted();
            }
            else
            {
                ICollectionPassUseAnimationView useAnimationView = result.Result;

                try
                {
                    await TryShowUseAnimationAsync(useAnimationView);
                }
                catch (Exception)
                {
                    // A failed animation still completes the result, so the pass flow goes on.
                }
                finally
                {
                    // Disposal is in finally, so the view is released whether the animation
                    // finished or threw.
                    useAnimationView.Dispose();
                }
            }

            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        { }

        protected override void OnDispose()
        { }

        private async Task TryShowUseAnimationAsync(ICollectionPassUseAnimationView useAnimationView)
        {
            // Without an item size nothing is added or animated, and the controller still
            // completes.
            if (_parameters.AnimationContent.TryGetCollectionItemSize(out Size size))
            {
                IContentView cardView = _collectionItemViewFactory.CreateCollectionItemView(_parameters.CollectionItemId, size, 0, false);

                // Only CollectionType.Card uses the card placeholder; every other type goes to the
                // puzzle placeholder.
                if (_parameters.CollectionType is CollectionType.Card)
                {
                    useAnimationView.SetCollectionCardView(cardView);
                }
                else
                {
                    useAnimationView.SetCollectionPuzzleView(cardView);
                }

                await ShowUseAnimationAsync(useAnimationView, _parameters.AnimationContent);
            }
        }

        private async Task ShowUseAnimationAsync(ICollectionPassUseAnimationView useAnimationView, ICollectionPassAnimationContent animationContent)
        {
            animationContent.AddViewToAnimationNode(useAnimationView);

            CollectionButtonPosition buttonPosition = animationContent.GetCollectionPassButtonPosition();

            // If the position matches no case, the completed task is awaited and the view is
            // removed at once.
            Task animationTask = Task.CompletedTask;
            switch (buttonPosition)
            {
                case CollectionButtonPosition.Left:
                    animationTask = useAnimationView.StartAnimationFromLeftAsync(StopToken);
                    break;
                case CollectionButtonPosition.Center:
                    animationTask = useAnimationView.StartAnimationFromCenterAsync(StopToken);
                    break;
                case CollectionButtonPosition.Right:
                    animationTask = useAnimationView.StartAnimationFromRightAsync(StopToken);
                    break;
            }

            try
            {
                await animationTask;
            }
            finally
            {
                // The view is taken off the animation node even when the animation is cancelled or
                // throws.
                animationContent.RemoveViewFromAnimationNode(useAnimationView);
            }
        }

        /// <summary>
        /// These are filled in by the caller: the item to display, the animation host, and the type
        /// that picks the placeholder.
        /// </summary>
        public class Parameters
        {
            public int CollectionItemId;
            public ICollectionPassAnimationContent AnimationContent;
            public CollectionType CollectionType;
        }
    }
}
