/*
 * Shared by the plain and shuffle from-chest popups. The popup receives chest views and summary
 * templates, and is set up with chest groups, summary ingredients and an optional config. It
 * exposes the steps for opening chests group by group: opening the first chest, continuing by
 * index, skipping the rest, fast-showing a group, showing a ribbon, and showing the summary.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.External.CollectIngredients.Common;
using Monosyne.MVC;

namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal interface IChefCollectIngredientsFromChestPopupBase : IChefCollectIngredientsPopupBase
    {
        event Action SkipClicked;
        event Action SkipAppeared;
        event Action<ChefPickedIngredientModel> IngredientClicked;
        event Action SummaryShown;
        event Action ChestButtonClicked;

        void SetChestViews(IChefIngredientsChestView[] views);
        void CreateIngredientsSummaryTemplates(string summaryIngredientsTemplatePath, int summaryIngredientsCount);
        void Setup(
            IReadOnlyList<ChefChestsGroupModel> chestsGroups,
            IReadOnlyList<ChefIngredientCollectedViewModel> summaryIngredients,
            ChefCollectIngredientsFromChestPopupConfig config = null);
        /// <summary>
        /// Both this method and StartChestsGroup return an IDisposable handle, and disposing it is
        /// left to the caller.
        /// </summary>
        IDisposable ShowIngredientsSummaryOverlay();
        IDisposable StartChestsGroup(int groupIndex);
        Task OpenFirstChestAsync(bool fullRibbonAnimation, CancellationToken token);
        Task HideCurrentChestViewAsync();
        void ShowSkipButton();
        /// <summary>
        /// Takes the remaining chests as a sequence together with a cancellation token.
        /// </summary>
        Task SkipAsync(IEnumerable<ChefChestModel> restChests, CancellationToken token);
        Task ContinueOpeningAsync(int chestIndex, CancellationToken openChestToken);
        Task ShowChestGroupFastAsync();
        Task ShowRibbonAsync(bool fullRibbonAnimation);
        Task ShowSummaryAsync(CancellationToken token);
    }
}
