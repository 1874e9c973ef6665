/*
 * Chest-opening popup that adds shuffle support to the shared chest popup base. Callers can show
 * the go button and await its click, then hide the ingredients component, while every chest set up
 * through ConfigureChest also gets the shuffle count of its current group. The ribbon animation
 * states mark the steps around the click.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.External.CollectIngredients.Common;
using BB.Features.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.MonosyneExt.Utils;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal class ChefCollectIngredientsFromChestWithShufflePopup : ChefCollectIngredientsFromChestPopupBase, IChefCollectIngredientsFromChestWithShufflePopup
    {
        public ChefCollectIngredientsFromChestWithShufflePopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            Func<ContainerNode, IChefCollectIngredientsOneScreenComponent> chefCollectIngredientsOneScreenComponentFactory,
            Func<ContainerNode, IChefCollectIngredientsFromChestWithShuffleSummaryComponent> chefCollectIngredientsSummaryComponentFactory,
            IPopupKeyboardSettings keyboardSettings)
            : base(rootNode, contentManager, chefCollectIngredientsOneScreenComponentFactory, chefCollectIngredientsSummaryComponentFactory, keyboardSettings)
        {
        }

        /// <summary>
        /// Shows the go button and waits for SkipClicked; on cancellation it returns early and
        /// skips the after-click state.
        /// </summary>
        public async Task ShowAndWaitContinueButtonClickAsync(CancellationToken token)
        {
            // The go-button state is set before the wait starts, so the button shows before a
            // click can be awaited.
            RibbonAnimationControl.ToState("show_go_btn");
            // The two lambdas subscribe and unsubscribe the handler on SkipClicked, so the wait is
            // bound to that one event.
            await TaskUtils.FromEventSafe(onSkip => SkipClicked += onSkip, onSkip => SkipClicked -= onSkip, token);
            if (token.IsCancellationRequested)
            {
                return;
            }
            RibbonAnimationControl.ToState("after_go_click");
        }

        /// <summary>
        /// Only the ingredients component hides here; the rest of the popup stays as it is.
        /// </summary>
        public Task HideIngredientsComponentAsync()
        {
            return IngredientsComponent.HideAsync();
        }
        
        protected override void ConfigureChest()
        {
            base.ConfigureChest();
            // The cast assumes that in this popup every chest group is a
            // ChefChestsGroupWithShuffleModel.
            CurrentChestView.SetShufflesAmountSafe(((ChefChestsGroupWithShuffleModel)CurrentChestsGroupModel).ShufflesAmount);
        }
    }
}
