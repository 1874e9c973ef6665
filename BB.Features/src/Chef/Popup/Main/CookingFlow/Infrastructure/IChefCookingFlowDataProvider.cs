/*
 * Read side of the cooking flow's shared state, with the same member names and types as
 * IChefCookingFlowDataHolder but get-only. Consumers read animator objects and step delegates from
 * here and invoke them in whatever order a flow needs. The contract fixes no order and no
 * defaults. Animators are returned as objects, asynchronous steps as Func<Task>, synchronous steps
 * as Action, and a few callbacks take or return other types.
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
    internal interface IChefCookingFlowDataProvider
    {
        IChefDishCookingFlowAnimator DishFlowAnimator { get; }
        IChefDishDescriptionAnimator DishDescriptionAnimator { get; }
        IChefMultipleCookSwitcherAnimator DishMultipleCookSwitcherAnimator { get; }
        IChefMultipleCookingAnimator MultipleCookingAnimator { get; }
        /// <summary>
        /// RegularHeaderAnimator is also an IChefHeaderAnimator, so both getters may return the
        /// same object.
        /// </summary>
        IChefHeaderAnimator HeaderAnimator { get; }
        IChefRegularHeaderAnimator RegularHeaderAnimator { get; }
        IChefLayerOrderAnimator LayerOrderAnimator { get; }
        IChefKitchenInputLocker KitchenInputLocker { get; }
        IChefFlyIngredientsAnimationComponent FlyIngredientsAnimationComponent { get; }
        IChefTiersButtonAnimator TiersButtonAnimator { get; }

        /// <summary>
        /// Reading a Func&lt;Task&gt; does not run it. The caller must invoke the delegate and
        /// await the task it returns.
        /// </summary>
        System.Func<Task> WaitForCollectClicked { get; }
        System.Func<Task> AnimateCurrentHeaderProgress { get; }
        System.Func<Task> ShowSecretCategoryUnlockedOverlay { get; }
        System.Func<Task> ShowSecretCategoryCompletedPopup { get; }
        System.Func<Task> ShowSecretCategoryHugeSuccessPopup { get; }

        System.Func<Task> CollectDishCookedRewards { get; }
        System.Func<Task> CreateCategoryCompletedOverlay { get; }

        System.Func<Task> PlayProgressCompleted { get; }

        System.Func<Task> ExpandKitchenMenu { get; }
        System.Func<Task> PlayKitchenMenuUnlock { get; }
        System.Func<Task> PlayUnlockApplianceAnimation { get; }

        System.Func<Task> TriggerCategoryCompletionFeature { get; }

        System.Func<Task> PlaySecretCategoryUnlockAnimation { get; }
        System.Func<Task> PlaySeedsUnlockAnimation { get; }
        System.Func<Task> PlaySecretCategoryUnlockBackgroundAnimation { get; }

        System.Func<Task> CollapseKitchenMenuForCooking { get; }
        System.Func<Task> RestoreKitchenMenuAfterCooking { get; }

        System.Func<Task> UpdateIngredientsBar { get; }
        System.Func<Task> ShowIngredientsBar { get; }
        System.Func<Task> HideIngredientsBar { get; }
        /// <summary>
        /// The only getter that hands back nodes rather than a step. Invoking it returns an
        /// AbstractNode array immediately.
        /// </summary>
        System.Func<AbstractNode[]> GetIngredientsNodes { get; }

        /// <summary>
        /// Invoking this returns a task of IOperationResult, which carries an outcome beyond plain
        /// completion.
        /// </summary>
        System.Func<Task<IOperationResult>> RestaurantCompletedPopupReady { get; }
        System.Func<Task> RestaurantCompletedPopupHidden { get; }

        System.Func<Task> ShowRoundCompletePopup { get; }
        System.Func<Task> HandleRemainingDishCookedRewards { get; }
        System.Func<Task> HandleCategorySetCompletedRewards { get; }

        System.Func<Task> PlayTierMapAnimations { get; }
        System.Func<Task> OpenTierMap { get; }
        System.Func<Task> ShowLeaderBoardUnlockedPopup { get; }
        System.Func<Task> OpenSpecialDishStampCardPopup { get; }

        System.Func<Task> CloseKitchenAndPlayExtraDishRewardAnimations { get; }

        /// <summary>
        /// Both receive the step as a Func&lt;Task&gt; and return a task. The provided delegate
        /// decides whether that step is invoked.
        /// </summary>
        System.Func<System.Func<Task>, Task> RunNotInLightningMode { get; }
        System.Func<System.Func<Task>, Task> RunInMultipleCookingMode { get; }
        /// <summary>
        /// Takes an AbstractNode argument, unlike the parameterless steps.
        /// </summary>
        System.Func<AbstractNode, Task> PlayRestaurnatCompletedBadgeFlyAnimation { get; }

        /// <summary>
        /// Returns a task object rather than a factory. Awaiting it repeatedly yields the same
        /// single outcome and never restarts the work.
        /// </summary>
        Task ShowCategoryCompletedOverlay { get; }

        /// <summary>
        /// Synchronous steps: invoking one returns nothing to await.
        /// </summary>
        System.Action PlayNewRoundAnimation { get; }
        System.Action UpdateCookOffChallengeHeader { get; }
        System.Action OpenRestaurantCompletedPopup { get; }
        System.Action CloseRestaurantCompletedPopup { get; }
        System.Action SwitchCurrentHeaderToCompleted { get; }
        System.Action SaveKitchenMenuStateForCooking { get; }
        System.Action UpdateKitchenMenuForCooking { get; }
        System.Action UpdateDishArea { get; }
        System.Action UpdateHeader { get; }
        System.Action ClaimCategoryCompletedRewards { get; }
        System.Action OnCookingStarted { get; }
        System.Action OnCookingEnded { get; }
        System.Action UpdateKitchenMenu { get; }
    }
}
