/*
 * Builds the step sequences that play when a dish is cooked in the chef popup, as Core.Utils.Flow
 * chains of plain calls and awaited tasks that run one after another. Each public method picks one
 * case (a new or repeated dish, a category, category set, secret category, cook-off round or
 * restaurant completion) and composes it from private sub-flows, almost all opening with the
 * shared start-cooking step. The data provider supplies every animator, popup and reward call, the
 * session tells whether the current dish is special, and the event aggregator switches the header
 * and raises the garden tooltip request. In every cooking case the kitchen input lock taken by the
 * start step is released before the flow ends.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure;
using BB.Utils;
using Core.Utils;
using Flow = Core.Utils.Flow;

namespace BB.Features.Chef.Popup.Main.CookingFlow
{
    /// <summary>
    /// Keeps no per-flow state, so every call returns a new Flow. Step conditions passed as plain
    /// bool arguments, such as the IsSpecial() checks, are evaluated when the Create method is
    /// called. A flow therefore reflects the dish that was current when it was built.
    /// </summary>
    internal class ChefCookingFlowFactory : IChefCookingFlowFactory
    {
        /// <summary>
        /// Source of every animator, popup and reward operation. Members passed as method groups,
        /// such as DishFlowAnimator.AnimateLastMenuDishCookingCheckmarkAsync, bind to the animator
        /// object read at build time. Members called inside lambdas are looked up again when their
        /// step runs.
        /// </summary>
        private readonly IChefCookingFlowDataProvider _cookingFlowDataProvider;
        /// <summary>
        /// Used to await SwitchHeaderRequested.Fire between layer-order changes, and to raise
        /// GardenShowNewSeedTooltipRequested as the last step of the category and restaurant flows.
        /// </summary>
        private readonly ChefEventAggregator _chefEventAggregator;
        /// <summary>
        /// Read only for CurrentDish.IsSpecial(). That check gates the kitchen menu save, update
        /// and restore steps and the special-dish checkmark.
        /// </summary>
        private readonly ChefSession _chefSession;

        /// <summary>
        /// Only stores the collaborators. No flow is built until one of the Create methods is
        /// called.
        /// </summary>
        public ChefCookingFlowFactory(
            IChefCookingFlowDataProvider cookingFlowDataProvider,
            ChefEventAggregator chefEventAggregator,
            ChefSession chefSession)
        {
            _cookingFlowDataProvider = cookingFlowDataProvider;
            _chefEventAggregator = chefEventAggregator;
            _chefSession = chefSession;
        }

        /// <summary>
        /// After the start step, a special dish gets its checkmark through RunNotInLightningMode.
        /// Progress then flies to the header's FlyProgressDestinationNode, and the header progress
        /// and the cooking-end animation run together. Remaining rewards and the stamp-card popup
        /// follow, then the refresh tail runs: menu update, default layers, dish area, header, menu
        /// restore and category reward claim. Saving in the start step and restoring here share the
        /// same !IsSpecial() gate, so a menu state is restored only for dishes where it was saved.
        /// </summary>
        public Core.Utils.Flow CreateCookingNewDish(CancellationToken token)
        {
            return new Core.Utils.Flow(token, nameof(CreateCookingNewDish))
                .WithFlow(CreateStartCookingStep(token))

                .WithTask(() => _cookingFlowDataProvider.RunNotInLightningMode(_cookingFlowDataProvider.DishFlowAnimator.AnimateSpecialDishCookingCheckmarkAsync), _chefSession.CurrentDish.IsSpecial())

                .WithTask(() => _cookingFlowDataProvider.DishFlowAnimator.PlayFlyProgressAnimationAsync(_cookingFlowDataProvider.HeaderAnimator.FlyProgressDestinationNode, token))

                .WithTask(() => Task.WhenAll(
                    _cookingFlowDataProvider.AnimateCurrentHeaderProgress(),
                    _cookingFlowDataProvider.DishFlowAnimator.AnimateCookingEndAfterFlyingProgressAsync()))

                .WithTask(_cookingFlowDataProvider.HandleRemainingDishCookedRewards)

                .WithTask(_cookingFlowDataProvider.OpenSpecialDishStampCardPopup)

                .WithVoid(_cookingFlowDataProvider.OnCookingEnded)

                .WithVoid(_cookingFlowDataProvider.UpdateKitchenMenuForCooking, !_chefSession.CurrentDish.IsSpecial())

                .WithVoid(_cookingFlowDataProvider.LayerOrderAnimator.SetDefaultLayerOrder)
                .WithVoid(_cookingFlowDataProvider.UpdateDishArea)
                .WithVoid(_cookingFlowDataProvider.UpdateHeader)

                .WithTask(_cookingFlowDataProvider.RestoreKitchenMenuAfterCooking, !_chefSession.CurrentDish.IsSpecial())

                .WithVoid(_cookingFlowDataProvider.ClaimCategoryCompletedRewards)
                .WithVoid(_cookingFlowDataProvider.KitchenInputLocker.Unlock);
        }

        /// <summary>
        /// Repeat-cook variant with no fly-progress or header-progress animation. Remaining rewards
        /// are handled right after the start step, before the special checkmark and
        /// AnimateCookingEndAsync. In the new-dish flow they come only after the header progress.
        /// From the stamp-card popup onward, the steps match CreateCookingNewDish one for one.
        /// </summary>
        public Core.Utils.Flow CreateCookingSameDish(CancellationToken token)
        {
            return new Core.Utils.Flow(token, nameof(CreateCookingSameDish))
                .WithFlow(CreateStartCookingStep(token))
                .WithTask(_cookingFlowDataProvider.HandleRemainingDishCookedRewards)
                .WithTask(() => _cookingFlowDataProvider.RunNotInLightningMode(_cookingFlowDataProvider.DishFlowAnimator.AnimateSpecialDishCookingCheckmarkAsync), _chefSession.CurrentDish.IsSpecial())
                .WithTask(() => _cookingFlowDataProvider.DishFlowAnimator.AnimateCookingEndAsync())
                .WithTask(_cookingFlowDataProvider.OpenSpecialDishStampCardPopup)
                .WithVoid(_cookingFlowDataProvider.OnCookingEnded)

                .WithVoid(_cookingFlowDataProvider.UpdateKitchenMenuForCooking, !_chefSession.CurrentDish.IsSpecial())

                .WithVoid(_cookingFlowDataProvider.LayerOrderAnimator.SetDefaultLayerOrder)
                .WithVoid(_cookingFlowDataProvider.UpdateDishArea)
                .WithVoid(_cookingFlowDataProvider.UpdateHeader)

                .WithTask(_cookingFlowDataProvider.RestoreKitchenMenuAfterCooking, !_chefSession.CurrentDish.IsSpecial())

                .WithVoid(_cookingFlowDataProvider.ClaimCategoryCompletedRewards)
                .WithVoid(_cookingFlowDataProvider.KitchenInputLocker.Unlock);
        }

        /// <summary>
        /// Completes a secret category. After the last dish's checkmark, the hidden description and
        /// the completed-progress animation, five things run in parallel: the dish hides, the
        /// secret-category popup shows, the ingredients bar hides, the header disappears and the
        /// background fades out. The flow then switches the header, handles set rewards and the
        /// completion feature, shows the huge-success popup and the cook-off header overlay, and
        /// rebuilds the kitchen before the new-round animation. Here UpdateKitchenMenuForCooking
        /// runs unconditionally, not gated on IsSpecial().
        /// </summary>
        public Core.Utils.Flow CreateSecretCategoryCompletionCooking(CancellationToken token)
        {
            return new Core.Utils.Flow(token, nameof(CreateSecretCategoryCompletionCooking))
                .WithFlow(CreateStartCookingStep(token))
                .WithTask(_cookingFlowDataProvider.DishFlowAnimator.AnimateLastMenuDishCookingCheckmarkAsync)
                .WithFlow(CreateHideNotAnimatedKitchenElementsStep(token))
                .WithTask(() => _cookingFlowDataProvider.PlayProgressCompleted())

                .WithTask(() => Task.WhenAll(
                    _cookingFlowDataProvider.DishFlowAnimator.AnimateLastDishCookingHideAsync(),
                    _cookingFlowDataProvider.ShowSecretCategoryCompletedPopup(),
                    _cookingFlowDataProvider.HideIngredientsBar(),
                    _cookingFlowDataProvider.HeaderAnimator.DisappearAsync(),
                    _cookingFlowDataProvider.DishFlowAnimator.BackgroundFadeOutAsync()))

                .WithVoid(_cookingFlowDataProvider.OnCookingEnded)

                .WithVoid(_cookingFlowDataProvider.UpdateKitchenMenuForCooking)
                .WithVoid(_cookingFlowDataProvider.LayerOrderAnimator.SetDefaultLayerOrder)

                .WithTask(_chefEventAggregator.SwitchHeaderRequested.Fire)

                .WithTask(_cookingFlowDataProvider.HandleCategorySetCompletedRewards)
                .WithTask(_cookingFlowDataProvider.TriggerCategoryCompletionFeature)

                .WithTask(_cookingFlowDataProvider.ShowSecretCategoryHugeSuccessPopup)

                .WithFlow(ShowCookOffChallengeOverlayStep(token))

                .WithVoid(_cookingFlowDataProvider.UpdateDishArea)
                .WithVoid(_cookingFlowDataProvider.UpdateKitchenMenu)

                .WithFlow(CreateShowNotAnimatedKitchenElementsStep(token))

                .WithTask(_cookingFlowDataProvider.ShowIngredientsBar)

                .WithVoid(() => _cookingFlowDataProvider.PlayNewRoundAnimation())

                .WithVoid(_cookingFlowDataProvider.ClaimCategoryCompletedRewards)
                .WithVoid(_cookingFlowDataProvider.KitchenInputLocker.Unlock);
        }

        /// <summary>
        /// Chains the completion part (cooking, completed overlay) with the unlocking part (seeds,
        /// appliance, menu, header). It then raises the garden seed-tooltip request. Input is
        /// already unlocked by then, since CreateCategoryUnlocking ends with Unlock.
        /// </summary>
        public Core.Utils.Flow CreateCategoryCompletionCooking(CancellationToken token)
        {
            return new Core.Utils.Flow(token, nameof(CreateCategoryCompletionCooking))
                .WithFlow(CreateCategoryCompletion(token))
                .WithFlow(CreateCategoryUnlocking(token))
                .WithVoid(_chefEventAggregator.GardenShowNewSeedTooltipRequested.Raise);
        }

        /// <summary>
        /// Ends a cook-off round. The completed progress and the last-dish checkmark run together,
        /// and the stamp-card popup opens. The round-complete popup then shows in parallel with
        /// hiding the ingredients bar, the header and the dish and fading the background. Remaining
        /// rewards are handled only after OnCookingEnded here. The cook-off header overlay, dish
        /// area, header, description, ingredients bar and new-round animation then restore the
        /// kitchen.
        /// </summary>
        public Core.Utils.Flow CreateCookOffChallengeCompletionCooking(CancellationToken token)
        {
            return new Core.Utils.Flow(token, nameof(CreateCookOffChallengeCompletionCooking))
                .WithFlow(CreateStartCookingStep(token))
                .WithTask(() => Task.WhenAll(
                    _cookingFlowDataProvider.PlayProgressCompleted(),
                    _cookingFlowDataProvider.DishFlowAnimator.AnimateLastMenuDishCookingCheckmarkAsync()))
                .WithTask(_cookingFlowDataProvider.OpenSpecialDishStampCardPopup)
                .WithVoid(_cookingFlowDataProvider.UpdateKitchenMenuForCooking)
                .WithFlow(CreateHideNotAnimatedKitchenElementsStep(token))

                .WithTask(() => Task.WhenAll(
                    _cookingFlowDataProvider.HideIngredientsBar(),
                    _cookingFlowDataProvider.HeaderAnimator.HideAsync(),
                    _cookingFlowDataProvider.DishFlowAnimator.AnimateLastDishCookingHideAsync(),
                    _cookingFlowDataProvider.ShowRoundCompletePopup(),
                    _cookingFlowDataProvider.DishFlowAnimator.BackgroundFadeOutAsync()))
                .WithVoid(_cookingFlowDataProvider.OnCookingEnded)

                .WithTask(_cookingFlowDataProvider.HandleRemainingDishCookedRewards)

                .WithFlow(ShowCookOffChallengeOverlayStep(token))

                .WithVoid(_cookingFlowDataProvider.UpdateDishArea)
                .WithVoid(_cookingFlowDataProvider.UpdateHeader)

                .WithFlow(CreateShowNotAnimatedKitchenElementsStep(token))

                .WithTask(_cookingFlowDataProvider.ShowIngredientsBar)

                .WithVoid(_cookingFlowDataProvider.PlayNewRoundAnimation)

                .WithVoid(_cookingFlowDataProvider.ClaimCategoryCompletedRewards)
                .WithVoid(_cookingFlowDataProvider.KitchenInputLocker.Unlock);
        }

        /// <summary>
        /// Last dish of a restaurant. After the start step, the checkmark, the completed progress,
        /// OnCookingEnded and the hidden description, the restaurant-completed step handles its
        /// popup. The secret-category unlock step runs next. That step ends with input locked, so
        /// the Unlock that follows it is what releases input before the garden tooltip request.
        /// </summary>
        public Core.Utils.Flow CreateRestaurantCompletingCooking(CancellationToken token)
        {
            return new Core.Utils.Flow(token, nameof(CreateRestaurantCompletingCooking))
                .WithFlow(CreateStartCookingStep(token))
                .WithTask(_cookingFlowDataProvider.DishFlowAnimator.AnimateLastMenuDishCookingCheckmarkAsync)
                .WithVoid(async () => await _cookingFlowDataProvider.PlayProgressCompleted())
                .WithVoid(_cookingFlowDataProvider.OnCookingEnded)
                .WithFlow(CreateHideNotAnimatedKitchenElementsStep(token))

                .WithFlow(CreateRestaurantCompletedStep(token))

                .WithFlow(CreateSecretCategoryUnlockStep(token))
                .WithVoid(_cookingFlowDataProvider.KitchenInputLocker.Unlock)
                .WithVoid(_chefEventAggregator.GardenShowNewSeedTooltipRequested.Raise);
        }

        /// <summary>
        /// Locks kitchen input and awaits OpenTierMap. Nothing in this flow unlocks input again, so
        /// releasing the lock is left to whatever runs after it.
        /// </summary>
        public Core.Utils.Flow CreateTierMapAnimation(CancellationToken token)
        {
            return new Core.Utils.Flow(token, nameof(CreateTierMapAnimation))
                .WithVoid(_cookingFlowDataProvider.KitchenInputLocker.Lock)
                .WithTask(_cookingFlowDataProvider.OpenTierMap);
        }

        /// <summary>
        /// Runs the given flow with the tier button's cyclic animation paused. When ignoreEndOfFlow
        /// is true, the resume step is left out and the animation stays paused after the wrapped
        /// flow finishes. The flag is evaluated when the wrapper is built.
        /// </summary>
        public Core.Utils.Flow WrapFlowWithTierButtonCyclicAnimationPaused(Core.Utils.Flow flow, CancellationToken token, bool ignoreEndOfFlow)
        {
            return new Core.Utils.Flow(token, nameof(WrapFlowWithTierButtonCyclicAnimationPaused))
                .WithVoid(_cookingFlowDataProvider.TiersButtonAnimator.PauseCyclicAnimation)
                .WithFlow(flow)
                .WithVoid(_cookingFlowDataProvider.TiersButtonAnimator.ResumeCyclicAnimation, !ignoreEndOfFlow);
        }

        /// <summary>
        /// Same as CreateCategoryCompletionCooking, with set rewards inserted between the
        /// completion part and the unlocking part. The rewards are therefore handled after the
        /// completed overlay has been awaited and before seeds and appliance unlock.
        /// </summary>
        public Core.Utils.Flow CreateCategorySetCompletionCooking(CancellationToken token)
        {
            return new Core.Utils.Flow(token, nameof(CreateCategorySetCompletionCooking))
                .WithFlow(CreateCategoryCompletion(token))
                .WithTask(_cookingFlowDataProvider.HandleCategorySetCompletedRewards)
                .WithFlow(CreateCategoryUnlocking(token))
                .WithVoid(_chefEventAggregator.GardenShowNewSeedTooltipRequested.Raise);
        }

        /// <summary>
        /// Cooking part shared by both category flows: the start step, the progress fly to the
        /// header node, then completed progress together with the cooking end. The overlay is
        /// created in its own awaited step because the next step reads
        /// ShowCategoryCompletedOverlay, a Task property rather than a call, when that step starts.
        /// That task is then awaited together with hiding the ingredients bar and the header
        /// disappearing.
        /// </summary>
        private Core.Utils.Flow CreateCategoryCompletion(CancellationToken token)
        {
            return new Core.Utils.Flow(token, nameof(CreateCategoryCompletion))
                .WithFlow(CreateStartCookingStep(token))
                .WithTask(() => _cookingFlowDataProvider.DishFlowAnimator.PlayFlyProgressAnimationAsync(_cookingFlowDataProvider.HeaderAnimator.FlyProgressDestinationNode, token))

                .WithTask(() => Task.WhenAll(
                    _cookingFlowDataProvider.PlayProgressCompleted(),
                    _cookingFlowDataProvider.DishFlowAnimator.AnimateCookingEndAfterFlyingProgressAsync()))

                .WithVoid(_cookingFlowDataProvider.OnCookingEnded)

                .WithVoid(_cookingFlowDataProvider.UpdateKitchenMenuForCooking)

                .WithFlow(CreateHideNotAnimatedKitchenElementsStep(token))
                .WithVoid(_cookingFlowDataProvider.LayerOrderAnimator.SetDefaultLayerOrder)

                .WithTask(_cookingFlowDataProvider.CreateCategoryCompletedOverlay)

                .WithTask(() => Task.WhenAll(
                    _cookingFlowDataProvider.ShowCategoryCompletedOverlay,
                    _cookingFlowDataProvider.HideIngredientsBar(),

                    _cookingFlowDataProvider.HeaderAnimator.DisappearAsync()));
        }

        /// <summary>
        /// Unlocking part. After the completion feature, seeds and appliance unlock together, then
        /// the menu unlock plays, the dish area refreshes and the menu collapses. The header layer
        /// is put on top only for the header switch and show, then returned to default. The
        /// ingredients bar and the menu restore follow, and input is unlocked last.
        /// </summary>
        private Core.Utils.Flow CreateCategoryUnlocking(CancellationToken token)
        {
            return new Core.Utils.Flow(token, nameof(CreateCategoryUnlocking))
                .WithVoid(_cookingFlowDataProvider.LayerOrderAnimator.SetDefaultLayerOrder)
                .WithTask(_cookingFlowDataProvider.TriggerCategoryCompletionFeature)

                .WithTask(() => Task.WhenAll(
                    _cookingFlowDataProvider.PlaySeedsUnlockAnimation(),
                    _cookingFlowDataProvider.PlayUnlockApplianceAnimation()))

                .WithTask(_cookingFlowDataProvider.PlayKitchenMenuUnlock)

                .WithVoid(_cookingFlowDataProvider.UpdateDishArea)

                .WithTask(_cookingFlowDataProvider.CollapseKitchenMenuForCooking)

                .WithVoid(_cookingFlowDataProvider.LayerOrderAnimator.SetHeaderOnTopLayerOrder)
                .WithTask(_chefEventAggregator.SwitchHeaderRequested.Fire)
                .WithTask(() => _cookingFlowDataProvider.HeaderAnimator.ShowAsync())

                .WithVoid(_cookingFlowDataProvider.LayerOrderAnimator.SetDefaultLayerOrder)
                .WithVoid(_cookingFlowDataProvider.UpdateHeader)
                .WithTask(_cookingFlowDataProvider.ShowIngredientsBar)
                .WithTask(_cookingFlowDataProvider.RestoreKitchenMenuAfterCooking)
                .WithVoid(_cookingFlowDataProvider.ClaimCategoryCompletedRewards)
                .WithVoid(_cookingFlowDataProvider.KitchenInputLocker.Unlock);
        }

        /// <summary>
        /// Unlocks a secret category after the restaurant is completed. Input is unlocked while the
        /// seed and appliance unlock, set rewards, completion feature, secret-unlocked overlay and
        /// background fade-in run. It is then locked for the scripted unlock animations and the
        /// menu expand, unlock and collapse. It is unlocked again only around the header switch
        /// event, and the step ends locked. The first HeaderAnimator.HideAsync goes through
        /// WithVoid; the later one is awaited inside Task.WhenAll.
        /// </summary>
        private Core.Utils.Flow CreateSecretCategoryUnlockStep(CancellationToken token)
        {
            return new Core.Utils.Flow(token, nameof(CreateSecretCategoryUnlockStep))
                .WithVoid(_cookingFlowDataProvider.KitchenInputLocker.Unlock)
                .WithVoid(_cookingFlowDataProvider.UpdateKitchenMenuForCooking)
                .WithVoid(_cookingFlowDataProvider.LayerOrderAnimator.SetCookingLayerOrder)
                .WithVoid(() => _cookingFlowDataProvider.HeaderAnimator.HideAsync())

                .WithTask(() => Task.WhenAll(
                    _cookingFlowDataProvider.PlaySeedsUnlockAnimation(),
                    _cookingFlowDataProvider.PlayUnlockApplianceAnimation()))

                .WithTask(_cookingFlowDataProvider.HandleCategorySetCompletedRewards)
                .WithTask(_cookingFlowDataProvider.TriggerCategoryCompletionFeature)

                .WithTask(() => Task.WhenAll(
                    _cookingFlowDataProvider.ShowSecretCategoryUnlockedOverlay(),
                    _cookingFlowDataProvider.DishFlowAnimator.BackgroundFadeInAsync()))

                .WithVoid(_cookingFlowDataProvider.KitchenInputLocker.Lock)
                .WithVoid(_cookingFlowDataProvider.LayerOrderAnimator.SetDefaultLayerOrder)
                .WithVoid(_cookingFlowDataProvider.DishFlowAnimator.ShowDefault)

                .WithTask(() => Task.WhenAll(
                    _cookingFlowDataProvider.DishFlowAnimator.BackgroundFadeOutAsync(),
                    _cookingFlowDataProvider.HeaderAnimator.HideAsync()))

                .WithTask(() => Task.WhenAll(
                    _cookingFlowDataProvider.PlaySecretCategoryUnlockAnimation(),
                    _cookingFlowDataProvider.DishFlowAnimator.UnlockSecretCategoryAsync(),
                    _cookingFlowDataProvider.PlaySecretCategoryUnlockBackgroundAnimation()))

                .WithTask(_cookingFlowDataProvider.ExpandKitchenMenu)
                .WithTask(_cookingFlowDataProvider.PlayKitchenMenuUnlock)

                .WithVoid(_cookingFlowDataProvider.UpdateDishArea)

                .WithTask(_cookingFlowDataProvider.CollapseKitchenMenuForCooking)

                .WithVoid(_cookingFlowDataProvider.LayerOrderAnimator.SetHeaderOnTopLayerOrder)
                .WithVoid(_cookingFlowDataProvider.KitchenInputLocker.Unlock)
                .WithTask(_chefEventAggregator.SwitchHeaderRequested.Fire)
                .WithVoid(_cookingFlowDataProvider.KitchenInputLocker.Lock)
                .WithVoid(_cookingFlowDataProvider.LayerOrderAnimator.SetDefaultLayerOrder)
                .WithTask(_cookingFlowDataProvider.HeaderAnimator.ShowAsync)
                .WithTask(_cookingFlowDataProvider.ShowIngredientsBar)

                .WithVoid(_cookingFlowDataProvider.ClaimCategoryCompletedRewards);
        }

        /// <summary>
        /// Taken when the popup result has IsCompleted set. It waits for the popup to be hidden,
        /// marks the regular header as just completed and shows it, and shows the badge banner. It
        /// then flies the badge to BadgeDestinationNode, sets the diner badge and closes the popup
        /// last.
        /// </summary>
        private Core.Utils.Flow CreateRestaurantCompletedAnimationStep(CancellationToken token)
        {
            return new Core.Utils.Flow(token, nameof(CreateRestaurantCompletedAnimationStep))
                .WithTask(_cookingFlowDataProvider.RestaurantCompletedPopupHidden)

                .WithVoid(_cookingFlowDataProvider.RegularHeaderAnimator.SetRestaurantJustCompleted)
                .WithTask(_cookingFlowDataProvider.HeaderAnimator.ShowAsync)
                .WithVoid(_cookingFlowDataProvider.RegularHeaderAnimator.ShowBadgeBanner)
                .WithTask(() => _cookingFlowDataProvider.PlayRestaurnatCompletedBadgeFlyAnimation(_cookingFlowDataProvider.RegularHeaderAnimator.BadgeDestinationNode))
                .WithTask(_cookingFlowDataProvider.RegularHeaderAnimator.SetDinerBadgeAsync)
                .WithVoid(_cookingFlowDataProvider.CloseRestaurantCompletedPopup);
        }

        /// <summary>
        /// Hides the last dish and fades the background one after the other, then switches the
        /// current header to completed. The completed overlay is created before it is shown, for
        /// the same Task-property reason as in CreateCategoryCompletion. The cooking layer order is
        /// set back before the restaurant-completed popup opens, and the final step chooses how the
        /// popup sequence ends.
        /// </summary>
        private Core.Utils.Flow CreateRestaurantCompletedStep(CancellationToken token)
        {
            return new Core.Utils.Flow(token, nameof(CreateRestaurantCompletedStep))
                .WithTask(_cookingFlowDataProvider.DishFlowAnimator.AnimateLastDishCookingHideAsync)
                .WithTask(_cookingFlowDataProvider.DishFlowAnimator.BackgroundFadeOutAsync)

                .WithVoid(() => _cookingFlowDataProvider.SwitchCurrentHeaderToCompleted())
                .WithVoid(_cookingFlowDataProvider.LayerOrderAnimator.SetDefaultLayerOrder)
                .WithTask(_cookingFlowDataProvider.CreateCategoryCompletedOverlay)

                .WithTask(() => Task.WhenAll(
                    _cookingFlowDataProvider.ShowCategoryCompletedOverlay,
                    _cookingFlowDataProvider.HideIngredientsBar(),
                    _cookingFlowDataProvider.HeaderAnimator.DisappearAsync()))
                .WithVoid(_cookingFlowDataProvider.LayerOrderAnimator.SetCookingLayerOrder)

                .WithVoid(_cookingFlowDataProvider.OpenRestaurantCompletedPopup)
                .WithTask(async () =>
                {
                    // Waits until the popup reports ready. The IsCompleted flag of the result
                    // selects the follow-up.
                    var result = await _cookingFlowDataProvider.RestaurantCompletedPopupReady();

                    // The token is checked again after the await because cancellation may arrive
                    // while waiting. A nested flow is started only when it has not.
                    if (!token.IsCancellationRequested)
                    {
                        // True takes the animation step, which closes the popup itself. False
                        // takes the fallback step, which neither waits for nor closes the popup.
                        var step = result.IsCompleted
                            ? CreateRestaurantCompletedAnimationStep(token)
                            : CreateRestaurantCompletedFallbackStep(token);

                        // The nested flow is built here with the same token, and this step
                        // finishes when it does.
                        await step.Run();
                        return;
                    }

                    // Cancelled case: the animation step that would close a completed popup never
                    // runs, so the popup is closed here. When the result is not completed, nothing
                    // is closed.
                    if (result.IsCompleted)
                    {
                        _cookingFlowDataProvider.CloseRestaurantCompletedPopup();
                    }
                });
        }

        /// <summary>
        /// Switches to the cook-off header. The header layer is put on top for the switch event,
        /// the header is updated and shown, and layers return to default. The secret-category and
        /// cook-off flows run this after their popups.
        /// </summary>
        private Core.Utils.Flow ShowCookOffChallengeOverlayStep(CancellationToken token)
        {
            return new Core.Utils.Flow(token, nameof(ShowCookOffChallengeOverlayStep))
                .WithVoid(_cookingFlowDataProvider.LayerOrderAnimator.SetHeaderOnTopLayerOrder)
                .WithTask(_chefEventAggregator.SwitchHeaderRequested.Fire)
                .WithVoid(() => _cookingFlowDataProvider.UpdateCookOffChallengeHeader())
                .WithTask(() => _cookingFlowDataProvider.HeaderAnimator.ShowAsync())
                .WithVoid(_cookingFlowDataProvider.LayerOrderAnimator.SetDefaultLayerOrder);
        }

        /// <summary>
        /// Opening of every cooking case. It locks input, saves the menu state for non-special
        /// dishes, then hides the make button, fades the multiple-cook switcher and collapses the
        /// menu in parallel. The IsSpecial() inside that lambda is read when the step runs, while
        /// the save condition is read at build time. Reward collection is placed after the wait for
        /// the collect click, and the multiple-cook panel is hidden only after collection.
        /// </summary>
        private Core.Utils.Flow CreateStartCookingStep(CancellationToken token)
        {
            return new Core.Utils.Flow(token, nameof(CreateStartCookingStep))
                .WithVoid(_cookingFlowDataProvider.KitchenInputLocker.Lock)
                .WithVoid(_cookingFlowDataProvider.SaveKitchenMenuStateForCooking, !_chefSession.CurrentDish.IsSpecial())
                .WithVoid(_cookingFlowDataProvider.OnCookingStarted)

                .WithTask(() => Task.WhenAll(
                    _cookingFlowDataProvider.DishFlowAnimator.HideMakeButtonAsync(),
                    _cookingFlowDataProvider.DishMultipleCookSwitcherAnimator.FadeOutAsync(),
                    _chefSession.CurrentDish.IsSpecial() ? Task.CompletedTask : _cookingFlowDataProvider.CollapseKitchenMenuForCooking()))

                .WithVoid(_cookingFlowDataProvider.LayerOrderAnimator.SetCookingLayerOrder)
                .WithTask(_cookingFlowDataProvider.UpdateIngredientsBar)

                .WithTask(() => Task.WhenAll(
                    _cookingFlowDataProvider.DishFlowAnimator.AnimateCookingStartAsync(),
                    _cookingFlowDataProvider.RunNotInLightningMode(() => _cookingFlowDataProvider.RunInMultipleCookingMode(_cookingFlowDataProvider.MultipleCookingAnimator.ShowMultipleCookPanelAsync)),
                    _cookingFlowDataProvider.RunNotInLightningMode(() => _cookingFlowDataProvider.FlyIngredientsAnimationComponent.PlayFlyAnimationAsync(_cookingFlowDataProvider.GetIngredientsNodes()))))

                .WithTask(() => _cookingFlowDataProvider.RunNotInLightningMode(_cookingFlowDataProvider.WaitForCollectClicked))
                .WithTask(() => _cookingFlowDataProvider.RunNotInLightningMode(() => _cookingFlowDataProvider.RunInMultipleCookingMode(_cookingFlowDataProvider.MultipleCookingAnimator.AnimateMultipleCookPanelAsync)))

                .WithTask(_cookingFlowDataProvider.CollectDishCookedRewards)

                .WithTask(() => _cookingFlowDataProvider.RunNotInLightningMode(() => _cookingFlowDataProvider.RunInMultipleCookingMode(_cookingFlowDataProvider.MultipleCookingAnimator.HideMultipleCookPanelAsync)));
        }

        /// <summary>
        /// Hides the dish description. The secret-category and cook-off flows show it again through
        /// CreateShowNotAnimatedKitchenElementsStep; the category and restaurant flows in this
        /// class do not.
        /// </summary>
        private Core.Utils.Flow CreateHideNotAnimatedKitchenElementsStep(CancellationToken token)
        {
            return new Core.Utils.Flow(token, nameof(CreateHideNotAnimatedKitchenElementsStep))
                .WithVoid(_cookingFlowDataProvider.DishDescriptionAnimator.HideDescription);
        }

        /// <summary>
        /// Shows the dish description again, reversing CreateHideNotAnimatedKitchenElementsStep.
        /// </summary>
        private Core.Utils.Flow CreateShowNotAnimatedKitchenElementsStep(CancellationToken token)
        {
            return new Core.Utils.Flow(token, nameof(CreateShowNotAnimatedKitchenElementsStep))
                .WithVoid(_cookingFlowDataProvider.DishDescriptionAnimator.ShowDescription);
        }

        /// <summary>
        /// Taken when the popup result is not completed. It sets the header as just completed,
        /// fades out the background, shows the badge banner and sets the diner badge. It skips the
        /// popup wait, header show and badge flight of the animation step.
        /// </summary>
        private Core.Utils.Flow CreateRestaurantCompletedFallbackStep(CancellationToken token)
        {
            return new Core.Utils.Flow(token, nameof(CreateRestaurantCompletedFallbackStep))
                .WithVoid(_cookingFlowDataProvider.RegularHeaderAnimator.SetRestaurantJustCompleted)
                .WithTask(_cookingFlowDataProvider.DishFlowAnimator.BackgroundFadeOutAsync)
                .WithVoid(_cookingFlowDataProvider.RegularHeaderAnimator.ShowBadgeBanner)
                .WithTask(_cookingFlowDataProvider.RegularHeaderAnimator.SetDinerBadgeAsync);
        }
    }
}
