/*
 * Plays the flight of a chef-specific pantry pass icon from one container to another. It loads two
 * resource views for the chef, the icon and a badge, with high download priority. Both views are
 * added to the end container. The icon then moves linearly from start to end over durationMs,
 * while its fly state and the badge's show state run in parallel. The badge is hidden unless the
 * token was cancelled. Finally both views are detached and disposed. If cancellation is seen right
 * after loading, the views are released without any animation.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Infrastructure;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UnitOfWork;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.TiersMapPopup.MidTierReward
{
    internal class FlyPantryPassBadgeAnimator : IFlyPantryPassBadgeAnimator
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IChefResourcesPathResolver _pathResolver;

        public FlyPantryPassBadgeAnimator(ICreateResourceCommand createResourceCommand, IChefResourcesPathResolver pathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
        }

        public async Task AnimateAsync(ContainerNode startContainer, ContainerNode endContainer, int chefId, int durationMs, CancellationToken token)
        {
            // Both views are requested in one call. Item1 of the result is the icon and Item2 is
            // the badge.
            var icons = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _createResourceCommand.ExecuteAsync<IMidTierGiftPantryPassIconView>(_pathResolver.GetMidTierGiftPantryPassFlyAnimationIconViewPath(chefId), DownloadSettings.WithHighPriority, token),
                () => _createResourceCommand.ExecuteAsync<IMidTierGiftPantryBadgeIconView>(_pathResolver.GetMidTierGiftPantryBadgeIconViewPath(chefId), DownloadSettings.WithHighPriority, token),
                token
            );

            if (token.IsCancellationRequested)
            {
                // Disposes the views only if the creation task has completed, since otherwise
                // there is no result to release.
                if (icons.IsCompleted)
                {
                    icons.Result.Item1.Dispose();
                    icons.Result.Item2.Dispose();
                }
                
                return;
            }
            
            // The using blocks dispose both views on every exit from here, including an exception
            // thrown during the animation.
            using (var pantryPassIconView = icons.Result.Item1)
            using (var pantryBadgeView = icons.Result.Item2)
            {
                var actionWithDuration = new MoveFromToObjectAction(pantryPassIconView.Content, startContainer, endContainer)
                    .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                    .WithTimeFunction(Monosyne.Utils.Tweeners.Linear.LinearOnUnitIntervalDelegate)
                    .WithDuration(durationMs);
                
                //Fly animation intentionally added to the end container, since we need it to persist after animation is completed to be able to receive play collect pantry pass anim.
                //End container is unique for each MidTierGift instance, so animations shouldn't mix up. 
                endContainer.AddChild(pantryBadgeView);
                // The icon is added as the last child, after the badge.
                endContainer.AddChildAsLast(pantryPassIconView);
                // The move action, the icon's fly state and the badge's show state run together.
                // The combined wait is tied to the token.
                await Task.WhenAll(
                        actionWithDuration.StartActionAsync(pantryPassIconView.Content.GetFramePulse()),
                        pantryPassIconView.StartFlyAnimationAsync(),
                        pantryBadgeView.ShowAsync()
                    )
                    .WithFastCancellationSafe(token);
                // The badge hide is skipped on cancellation. The removals below still run in
                // either case.
                if (!token.IsCancellationRequested)
                {
                    await pantryBadgeView.HideAsync();
                }
                
                // Removal is guarded with HasParent, so a view that was already detached is not
                // removed twice.
                if (pantryPassIconView.HasParent())
                {
                    pantryPassIconView.RemoveFromParent();
                }

                if (pantryBadgeView.HasParent())
                {
                    pantryBadgeView.RemoveFromParent();
                }
            }
        }
    }
}
