/*
 * Runs the golden pantry checkout animation. InitializeAsync creates a basket view and one flying
 * ingredient view per data entry as a single transaction, and stores where each ingredient starts.
 * AnimatePrepareAsync places the basket over a placeholder, shows it and flies the ingredients
 * into it, then sets ChargedForCheckoutAnimation. AnimateCheckoutAsync or AnimateRollbackAsync
 * clears that flag and either moves the basket to a target or hides it. Deinitialize, which
 * Dispose also calls, clears the flag and detaches and disposes the basket. The animation methods
 * use the views without checks, so InitializeAsync must have returned true first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Components;
using Monosyne.Models;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Common.PantryPass
{
    internal class ChefPantryPassCheckoutAnimator : IChefPantryPassCheckoutAnimator, IDisposable
    {
        private readonly IChefPlaceholderProvider _chefPlaceholderProvider;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly Domain.Sessions.ChefSession _chefSession;

        private ChefPantryPassBasketView _basketView;
        private ChefPantryPassFlyingIngredientView[] _flyingIngredientViews;
        private Vector2D[] _flyFromWorldPositions;

        public ChefPantryPassCheckoutAnimator(
            IChefPlaceholderProvider chefPlaceholderProvider,
            ICreateResourceCommand createResourceCommand,
            IChefResourcesPathResolver pathResolver,
            Domain.Sessions.ChefSession chefSession)
        {
            _chefPlaceholderProvider = chefPlaceholderProvider;
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _chefSession = chefSession;
        }

        /// <summary>
        /// True only from the end of AnimatePrepareAsync until the next checkout, rollback or
        /// deinitialize call.
        /// </summary>
        public bool ChargedForCheckoutAnimation { get; private set; }

        public async Task<bool> InitializeAsync(IReadOnlyList<(TransformModel, string)> flyingIngredientsData, CancellationToken token)
        {
            // Each ingredient creation is wrapped as a function and passed, together with the
            // basket factory, to CreateAllOrDisposeAsync; the fields are filled only when the
            // whole transaction completes.
            var tasksWithFunc = TransactionFacadeHelper.WrapTasksWithFunc(
                flyingIngredientsData.Select(m => CreateFlyingIngredientViewAsync(m.Item2, token)));
            var transaction = await TransactionsFacade.CreateAllOrDisposeAsync(token, () => CreateBasketViewAsync(token), tasksWithFunc);

            if (transaction.IsCompleted)
            {
                (_basketView, _flyingIngredientViews) = transaction.Result;

                // The ingredient views become children of the basket's fly-to placeholder, so
                // their positions are local to it. PlayFlyAnimationAsync converts the start points
                // into that space.
                _flyingIngredientViews.ForEach(v => _basketView.FlyToPlaceholder.AddChild(v));

                // World start positions are captured now, in the order of flyingIngredientsData,
                // and PlayFlyAnimationAsync reads them by the same index as the views.
                _flyFromWorldPositions = flyingIngredientsData.Select(t => t.Item1.WorldTransform.Position).ToArray();

                return true;
            }

            // On failure no field is assigned, and the caller must not start any animation.
            return false;
        }

        public void Deinitialize()
        {
            ChargedForCheckoutAnimation = false;

            // When the basket is null, because initialization failed or Deinitialize already ran,
            // only the flag is cleared.
            if (_basketView != null)
            {
                if (_basketView.HasParent())
                {
                    _basketView.RemoveFromParent();
                }

                _basketView.Dispose();
                _basketView = null;
            }
        }

        public async Task AnimatePrepareAsync(ContainerNode basketPlaceholder)
        {
            var pagesPlaceholder = _chefPlaceholderProvider.PagesPlaceholder;

            pagesPlaceholder.AddChildAsLast(_basketView);

            // Converts the basket placeholder's world position into the pages placeholder's local
            // space, so the basket appears over the placeholder even though the two nodes have
            // different parents.
            _basketView.SetPosition(pagesPlaceholder.CalculateWorldToLocal(basketPlaceholder.TransformModel.WorldTransform.Position));

            // The basket is fully shown before anything else starts. Its checkout and the
            // ingredient flights then run together, and the flag is set only after both finish.
            await _basketView.ShowAsync();
            await Task.WhenAll(_basketView.CheckoutAsync(), PlayFlyAnimationAsync());

            ChargedForCheckoutAnimation = true;
        }

        public Task AnimateCheckoutAsync(ContainerNode flyToPlaceholder)
        {
            ChargedForCheckoutAnimation = false;

            var basketContent = _basketView.Content;
            // Maps the target from its parent's local space into world space, then into the space
            // of the basket content's parent, which gives the end point of the move.
            var basketFlyLocalPosition = basketContent.Parent.CalculateWorldToLocal(flyToPlaceholder.Parent.CalculateLocalToWorld(flyToPlaceholder.TransformModel.Position));
            // The move uses CancellationToken.None, so it is not cancelled from here, and it lasts
            // the basket's FlyAnimationDuration while FlyAsync plays.
            var playGoldenPantryMovementTask = basketContent.GetMoveAction(basketContent.TransformModel.Position, basketFlyLocalPosition, _basketView.FlyAnimationDuration)
                .StartActionAsync(basketContent.GetFramePulse(), CancellationToken.None);

            return Task.WhenAll(
                _basketView.FlyAsync(),
                playGoldenPantryMovementTask);
        }

        public Task AnimateRollbackAsync()
        {
            ChargedForCheckoutAnimation = false;

            return _basketView.HideAsync();
        }

        public void Dispose()
        {
            Deinitialize();
        }

        #region Private Methods
        /// <summary>
        /// Offsets ingredient indices by group size so every group is centred on index 3. One
        /// ingredient gets index 3; two or three start at 2, for example three get 2, 3 and 4; four
        /// or five start at 1; any other count starts at 0.
        /// </summary>
        private static int GetFlyAnimationIndex(int ingredientIndex, int nodesCount)
        {
            var indexOffset = 0;
            switch (nodesCount)
            {
                case 4:
                case 5:
                    indexOffset = 1;
                    break;
                case 2:
                case 3:
                    indexOffset = 2;
                    break;
                case 1:
                    indexOffset = 3;
                    break;
            }

            return ingredientIndex + indexOffset;
        }

        private Task PlayFlyAnimationAsync()
        {
            var flyingIngredientsCount = _flyingIngredientViews.Length;
            var flyAnimationTasks = new Task[flyingIngredientsCount];
            // Every ingredient moves to the origin of the fly-to placeholder, because its start
            // position is converted into that placeholder's local space.
            var targetWorldPosition = Vector2D.Zero;
            // The count's parity selects the odd or even animation set; for example, three
            // ingredients play fly_odd_2, fly_odd_3 and fly_odd_4.
            var isOdd = flyingIngredientsCount % 2 != 0;

            for (var i = 0; i < flyingIngredientsCount; i++)
            {
                var ingredientView = _flyingIngredientViews[i];
                var index = GetFlyAnimationIndex(i, flyingIngredientsCount);
                ingredientView.SetupFlyAnimation(isOdd, index);

                var fromPosition = _basketView.FlyToPlaceholder.CalculateWorldToLocal(_flyFromWorldPositions[i]);

                // Each ingredient's move and its state animation run at the same time. The move
                // lasts as long as that state, so both finish together.
                flyAnimationTasks[i] = Task.WhenAll(
                    ingredientView.Content.GetMoveAction(fromPosition, targetWorldPosition, ingredientView.GetCurrentFlyAnimationDuration())
                        .StartActionAsync(_basketView.Content.GetFramePulse(), CancellationToken.None),
                    ingredientView.PlayFlyAnimationAsync());
            }

            return Task.WhenAll(flyAnimationTasks);
        }

        /// <summary>
        /// Every flying ingredient uses the same template for the session's chef and differs only
        /// in the image path, which is applied only if the download completed.
        /// </summary>
        private async Task<OperationResult<ChefPantryPassFlyingIngredientView>> CreateFlyingIngredientViewAsync(string path, CancellationToken token)
        {
            var result = await _createResourceCommand.ExecuteAsync<ChefPantryPassFlyingIngredientView>(
                _pathResolver.GetIngredientTemplatePath(_chefSession.Id, ChefIngredientTemplateType.FlyGoldenPantry),
                DownloadSettings.WithHighPriority,
                token);

            if (result.IsCompleted)
            {
                result.Result.WithIngredientPath(path);
            }

            // The result is returned even when it failed, so the transaction can see the failure.
            return result;
        }

        private Task<OperationResult<ChefPantryPassBasketView>> CreateBasketViewAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<ChefPantryPassBasketView>(
                _pathResolver.GetGoldenPantryBasketPath(_chefSession.Id),
                DownloadSettings.WithHighPriority,
                token);
        }
        #endregion
    }
}
