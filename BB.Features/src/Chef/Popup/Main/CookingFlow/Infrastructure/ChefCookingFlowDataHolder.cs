/*
 * Holds the animators and step callbacks shared across the cooking flow, implementing both the
 * holder and provider interfaces on one instance, so values set through one are visible through
 * the other. It contains no logic: every member is an auto-property with a public setter and no
 * default. Task-returning delegates are awaitable flow steps, Action delegates are synchronous
 * updates, and the Func<Func<Task>, Task> members wrap another step.
 */
namespace BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure {
    using System;
    using System.Threading.Tasks;
    using Core;
    using Features.Chef.Popup.Main.CookingFlow.Actors;
    using Features.Chef.Popup.Main.Dish;
    using Features.Chef.Popup.Main.Dish.Description;
    using Features.Chef.Popup.Main.Dish.MultipleCookSwitcher;
    using Features.Chef.Popup.Main.TiersButton;
    using Monosyne.Scene.V3;

    internal class ChefCookingFlowDataHolder : IChefCookingFlowDataHolder, IChefCookingFlowDataProvider
    {
        /// <summary>
        /// Animators and the input locker stay null until some component assigns them, and readers
        /// get whatever was last set.
        /// </summary>
        public IChefDishCookingFlowAnimator DishFlowAnimator { get; set; }

        public IChefDishDescriptionAnimator DishDescriptionAnimator { get; set; }

        public IChefMultipleCookSwitcherAnimator DishMultipleCookSwitcherAnimator { get; set; }

        public IChefMultipleCookingAnimator MultipleCookingAnimator { get; set; }

        public IChefHeaderAnimator HeaderAnimator { get; set; }

        public IChefRegularHeaderAnimator RegularHeaderAnimator { get; set; }

        public IChefLayerOrderAnimator LayerOrderAnimator { get; set; }

        public IChefKitchenInputLocker KitchenInputLocker { get; set; }

        public IChefFlyIngredientsAnimationComponent FlyIngredientsAnimationComponent { get; set; }

        public IChefTiersButtonAnimator TiersButtonAnimator { get; set; }


        /// <summary>
        /// Awaitable flow steps. Invoking one that was never assigned throws a
        /// NullReferenceException, because none has a default value.
        /// </summary>
        public Func<Task> WaitForCollectClicked { get; set; }

        public Func<Task> AnimateCurrentHeaderProgress { get; set; }

        public Func<Task> ShowSecretCategoryUnlockedOverlay { get; set; }

        public Func<Task> ShowSecretCategoryCompletedPopup { get; set; }

        public Func<Task> ShowSecretCategoryHugeSuccessPopup { get; set; }

        public Func<Task> CollectDishCookedRewards { get; set; }

        public Func<Task> CreateCategoryCompletedOverlay { get; set; }

        public Func<Task> PlayProgressCompleted { get; set; }

        public Func<Task> ExpandKitchenMenu { get; set; }

        public Func<Task> PlayKitchenMenuUnlock { get; set; }

        public Func<Task> PlayUnlockApplianceAnimation { get; set; }

        public Func<Task> TriggerCategoryCompletionFeature { get; set; }

        public Func<Task> PlaySecretCategoryUnlockAnimation { get; set; }

        public Func<Task> PlaySeedsUnlockAnimation { get; set; }

        public Func<Task> PlaySecretCategoryUnlockBackgroundAnimation { get; set; }

        public Func<Task> CollapseKitchenMenuForCooking { get; set; }

        public Func<Task> RestoreKitchenMenuAfterCooking { get; set; }

        public Func<Task> UpdateIngredientsBar { get; set; }

        public Func<Task> ShowIngredientsBar { get; set; }

        public Func<Task> HideIngredientsBar { get; set; }

        /// <summary>
        /// Returns nodes directly rather than a Task, so it is a synchronous query and not an
        /// awaitable step.
        /// </summary>
        public Func<AbstractNode[]> GetIngredientsNodes { get; set; }

        /// <summary>
        /// Unlike the other steps, this one yields an IOperationResult, so the caller can tell
        /// whether the popup step completed or was cancelled.
        /// </summary>
        public Func<Task<IOperationResult>> RestaurantCompletedPopupReady { get; set; }

        public Func<Task> RestaurantCompletedPopupHidden { get; set; }

        public Func<Task> ShowRoundCompletePopup { get; set; }

        public Func<Task> HandleRemainingDishCookedRewards { get; set; }

        public Func<Task> HandleCategorySetCompletedRewards { get; set; }

        public Func<Task> PlayTierMapAnimations { get; set; }

        public Func<Task> OpenTierMap { get; set; }

        public Func<Task> ShowLeaderBoardUnlockedPopup { get; set; }

        public Func<Task> OpenSpecialDishStampCardPopup { get; set; }

        public Func<Task> CloseKitchenAndPlayExtraDishRewardAnimations { get; set; }

        /// <summary>
        /// Higher-order steps: each receives another step delegate and returns a Task, so the
        /// assigned implementation decides whether and when that step runs.
        /// </summary>
        public Func<Func<Task>, Task> RunNotInLightningMode { get; set; }

        public Func<Func<Task>, Task> RunInMultipleCookingMode { get; set; }

        /// <summary>
        /// Parameterized step: the caller passes the node to animate and awaits the returned Task.
        /// </summary>
        public Func<AbstractNode, Task> PlayRestaurnatCompletedBadgeFlyAnimation { get; set; }
        /// <summary>
        /// Holds a Task itself, not a factory, so awaiting it repeatedly observes one operation
        /// that has already started rather than starting a new one each time.
        /// </summary>
        public Task ShowCategoryCompletedOverlay { get; set; }
        /// <summary>
        /// Synchronous callbacks that return nothing for the flow to await; like the other members,
        /// they are null until assigned.
        /// </summary>
        public Action PlayNewRoundAnimation { get; set; }
        public Action UpdateCookOffChallengeHeader { get; set; }

        public Action OpenRestaurantCompletedPopup { get; set; }

        public Action CloseRestaurantCompletedPopup { get; set; }

        public Action SwitchCurrentHeaderToCompleted { get; set; }

        public Action SaveKitchenMenuStateForCooking { get; set; }

        public Action UpdateKitchenMenuForCooking { get; set; }

        public Action UpdateDishArea { get; set; }

        public Action UpdateHeader { get; set; }

        public Action ClaimCategoryCompletedRewards { get; set; }

        public Action OnCookingStarted { get; set; }

        public Action OnCookingEnded { get; set; }

        public Action UpdateKitchenMenu { get; set; }
    }
}
