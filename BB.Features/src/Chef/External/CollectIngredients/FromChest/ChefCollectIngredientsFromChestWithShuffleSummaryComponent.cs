/*
 * Shows the summary of ingredients collected from chests, in one of two layouts picked once in
 * Initialize. Fewer than six ingredients get one view each, placed in the indexed "item_"
 * containers under the root node. Six or more switch to table mode, where a table component built
 * by the injected factory handles data and animation. Update, ShowAsync and AnimateAsync then
 * route to the chosen layout. Clicks from either layout are re-raised through IngredientClicked.
 */
namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using BB.Assets;
    using BB.Features.Chef.External.CollectIngredients.Common;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using BB.UI.ModelView;

    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;

    internal class ChefCollectIngredientsFromChestWithShuffleSummaryComponent : IChefCollectIngredientsFromChestWithShuffleSummaryComponent
    {
        private readonly ContainerNode _rootNode;
        private readonly IUiFactory _uiFactory;
        private readonly Func<ContainerNode, IChefCollectIngredientsFromChestSummaryTableComponent> _tableComponentFactory;
        private readonly List<IChefIngredientCollectedView> _ingredientViews;
        private readonly IControlComponentHolder _summaryIngredientsControl;
        private readonly IControlComponentHolder _summaryIngredientsOverlayStates;
        /// <summary>
        /// Containers found by the "item_" prefix, looked up by index; Initialize places view i
        /// into entry i.
        /// </summary>
        private readonly Dictionary<int, ContainerNode> _ingredientViewContainers;

        private IReadOnlyList<ChefIngredientCollectedViewModel> _ingredientModels;
        /// <summary>
        /// Set only in Initialize. It fixes the layout for the life of the component.
        /// </summary>
        private bool _isTableMode;
        private IChefCollectIngredientsFromChestSummaryTableComponent _tableComponent;

        public ChefCollectIngredientsFromChestWithShuffleSummaryComponent(
            ContainerNode rootNode,
            IUiFactory uiFactory,
            Func<ContainerNode, IChefCollectIngredientsFromChestSummaryTableComponent> tableComponentFactory)
        {
            _rootNode = rootNode;
            _uiFactory = uiFactory;
            _tableComponentFactory = tableComponentFactory;

            _summaryIngredientsControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("summary_cards_states");
            _summaryIngredientsOverlayStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("disable_clicks");
            _ingredientViews = new List<IChefIngredientCollectedView>();
            _ingredientViewContainers = rootNode.FindIndexed<ContainerNode>("item_");
        }

        /// <summary>
        /// Starts with an empty handler, so OnIngredientClicked can invoke it when nobody has
        /// subscribed.
        /// </summary>
        public event Action<ChefPickedIngredientModel> IngredientClicked = _ => { };

        public void Initialize(string ingredientsTemplatePath, int totalIngredientsCount)
        {
            // Six is the threshold: for example, 4 ingredients create four views in containers 0
            // to 3, while 6 or more build the table. The per-view layout needs a container entry
            // for each index below the count.
            if (totalIngredientsCount < 6)
            {
                for (var i = 0; i < totalIngredientsCount; i++)
                {
                    IChefIngredientCollectedView ingredientView = _uiFactory.Create<IChefIngredientCollectedView>(ingredientsTemplatePath, true);
                    ingredientView.IngredientClicked += OnIngredientClicked;
                    _ingredientViews.Add(ingredientView);
                    _ingredientViewContainers[i].AddChild(ingredientView);
                }

                return;
            }

            _isTableMode = true;
            CreateTable(ingredientsTemplatePath, totalIngredientsCount);
        }

        public void Update(IReadOnlyList<ChefIngredientCollectedViewModel> ingredients)
        {
            if (_isTableMode)
            {
                // In table mode the models are copied to an array for the table, and
                // _ingredientModels is not set.
                _tableComponent.SetData(ingredients.ToArray());
                return;
            }

            // In view mode the list is kept for ShowAsync and the animations, so Update must run
            // before either of them.
            _ingredientModels = ingredients;
            Setup();
        }

        public Task ShowAsync()
        {
            // The state name depends on the number of models from the last Update. For example, 3
            // models give "show_3_items", while table mode always uses "show_table".
            return _summaryIngredientsControl.ToStateAsync(_isTableMode ? "show_table" : $"show_{_ingredientModels.Count}_items");
        }

        public async Task AnimateAsync()
        {
            if (_isTableMode)
            {
                // The "disable_clicks" overlay is on only while the table animation plays, and it
                // is switched off once the animation completes.
                _summaryIngredientsOverlayStates.ToState("on");
                await _tableComponent.PlayIngredientsAnimationAsync();
                _summaryIngredientsOverlayStates.ToState("off");
            }
            else
            {
                await PlayTemplateAnimationsAsync();
            }
        }

        private void CreateTable(string templatePath, int totalIngredientsCount)
        {
            _tableComponent = _tableComponentFactory(_rootNode);
            _tableComponent.InitializeTemplates(templatePath, totalIngredientsCount);
            _tableComponent.IngredientClicked += OnIngredientClicked;
        }

        private Task PlayTemplateAnimationsAsync()
        {
            var tasks = new List<Task>();
            // Starts one animation for each model on the view with the same index and completes
            // when all have finished. This needs at least as many views as models.
            for (var i = 0; i < _ingredientModels.Count; i++)
            {
                ChefIngredientCollectedViewModel model = _ingredientModels[i];
                tasks.Add(_ingredientViews[i].PlayAnimationsAsync(model.Model.Rarity, model.Model.IsSpecial));
            }

            return Task.WhenAll(tasks);
        }

        private void Setup()
        {
            // Views without a matching model are hidden instead of removed. With 5 views and 3
            // models, views 3 and 4 become inactive.
            for (var i = 0; i < _ingredientViews.Count; i++)
            {
                IChefIngredientCollectedView ingredientView = _ingredientViews[i];

                if (i < _ingredientModels.Count)
                {
                    ingredientView.Setup(_ingredientModels[i]);
                    ingredientView.Active = true;
                }
                else
                {
                    ingredientView.Active = false;
                }
            }
        }

        private void OnIngredientClicked(ChefPickedIngredientModel model)
        {
            IngredientClicked(model);
        }
    }
}
