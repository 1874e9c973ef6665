/*
 * Write side of the cooking flow's shared state; every member is set-only, so values can be stored
 * here but not read back through this interface. IChefCookingFlowDataProvider declares the same
 * member names and types as get-only. The members fall into animator objects, asynchronous steps
 * typed Func<Task>, synchronous steps typed Action, and a few callbacks with other shapes. The
 * interface itself imposes no order of assignment.
 */
using System.Threading.Tasks;
using Monosyne.Scene.V3;
using BB.Features.Chef.Popup.Main.CookingFlow.Actors;
using BB.Features.Chef.Popup.Main.Dish;
using BB.Features.Chef.Popup.Main.Dish.Description;
using BB.Features.Chef.Popup.Main.Dish.MultipleCookSwitcher;
using BB.Features.Chef.Popup.Main.TiersButton;
using Core;

namespace BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure
{
    internal interface IChefCookingFlowDataHolder
    {
        IChefDishCookingFlowAnimator DishFlowAnimator { set; }

        IChefDishDescriptionAnimator DishDescriptionAnimator { set; }
        IChefMultipleCookSwitcherAnimator DishMultipleCookSwitcherAnimator { set; }
        IChefMultipleCookingAnimator MultipleCookingAnimator { set; }

        /// <summary>
        /// RegularHeaderAnimator's type extends IChefHeaderAnimator, so one object can fill both
        /// header slots. Nothing in this contract requires that.
        /// </summary>
        IChefHeaderAnimator HeaderAnimator { set; }
        IChefRegularHeaderAnimator RegularHeaderAnimator { set; }

        IChefLayerOrderAnimator LayerOrderAnimator { set; }
        IChefKitchenInputLocker KitchenInputLocker { set; }
        IChefFlyIngredientsAnimationComponent FlyIngredientsAnimationComponent { set; }
        IChefTiersButtonAnimator TiersButtonAnimator { set; }

        /// <summary>
        /// Assigning a Func&lt;Task&gt; only stores the delegate. The step's work starts when a
        /// reader invokes it, not at assignment.
        /// </summary>
        System.Func<Task> WaitForCollectClicked { set; }
        System.Func<Task> AnimateCurrentHeaderProgress { set; }
        System.Func<Task> ShowSecretCategoryUnlockedOverlay { set; }
        System.Func<Task> ShowSecretCategoryCompletedPopup { set; }
        System.Func<Task> ShowSecretCategoryHugeSuccessPopup { set; }

        System.Func<Task> CollectDishCookedRewards { set; }
        System.Func<Task> CreateCategoryCompletedOverlay { set; }

        System.Func<Task> PlayProgressCompleted { set; }

        System.Func<Task> ExpandKitchenMenu { set; }
        System.Func<Task> PlayKitchenMenuUnlock { set; }
        System.Func<Task> PlayUnlockApplianceAnimation { set; }

        System.Func<Task> TriggerCategoryCompletionFeature { set; }

        System.Func<Task> PlaySecretCategoryUnlockAnimation { set; }
        System.Func<Task> PlaySeedsUnlockAnimation { set; }
        System.Func<Task> PlaySecretCategoryUnlockBackgroundAnimation { set; }

        System.Func<Task> CollapseKitchenMenuForCooking { set; }
        System.Func<Task> RestoreKitchenMenuAfterCooking { set; }

        System.Func<Task> UpdateIngredientsBar { set; }
        System.Func<Task> ShowIngredientsBar { set; }
        System.Func<Task> HideIngredientsBar { set; }
        /// <summary>
        /// Returns the ingredient nodes synchronously as an array, unlike the task-returning steps
        /// around it.
        /// </summary>
        System.Func<AbstractNode[]> GetIngredientsNodes { set; }

        /// <summary>
        /// This step yields an IOperationResult rather than a bare task, so whoever invokes it gets
        /// an outcome to check.
        /// </summary>
        System.Func<Task<IOperationResult>> RestaurantCompletedPopupReady { set; }
        System.Func<Task> RestaurantCompletedPopupHidden { set; }

        System.Func<Task> ShowRoundCompletePopup { set; }
        System.Func<Task> HandleRemainingDishCookedRewards { set; }
        System.Func<Task> HandleCategorySetCompletedRewards { set; }

        System.Func<Task> PlayTierMapAnimations { set; }
        System.Func<Task> OpenTierMap { set; }
        System.Func<Task> OpenSpecialDishStampCardPopup { set; }
        System.Func<Task> ShowLeaderBoardUnlockedPopup { set; }

        System.Func<Task> CloseKitchenAndPlayExtraDishRewardAnimations { set; }

        /// <summary>
        /// These take the step to run as a Func&lt;Task&gt; and return a task. Whether and how that
        /// step runs is decided by the assigned delegate.
        /// </summary>
        System.Func<System.Func<Task>, Task> RunNotInLightningMode { set; }
        System.Func<System.Func<Task>, Task> RunInMultipleCookingMode { set; }
        System.Func<AbstractNode, Task> PlayRestaurnatCompletedBadgeFlyAnimation { set; }

        /// <summary>
        /// A Task, not a Func&lt;Task&gt;: the setter stores work that already exists. Every await
        /// of it observes that one task's outcome instead of starting a new run.
        /// </summary>
        Task ShowCategoryCompletedOverlay { set; }

        /// <summary>
        /// Action members are synchronous steps with nothing to await.
        /// </summary>
        System.Action PlayNewRoundAnimation { set; }
        System.Action UpdateCookOffChallengeHeader { set; }
        System.Action OpenRestaurantCompletedPopup { set; }
        System.Action CloseRestaurantCompletedPopup { set; }
        System.Action SwitchCurrentHeaderToCompleted { set; }
        System.Action SaveKitchenMenuStateForCooking { set; }
        System.Action UpdateKitchenMenuForCooking { set; }
        System.Action UpdateDishArea { set; }
        System.Action UpdateHeader { set; }
        System.Action ClaimCategoryCompletedRewards { set; }
        System.Action OnCookingStarted { set; }
        System.Action OnCookingEnded { set; }
        System.Action UpdateKitchenMenu { set; }
    }
}
