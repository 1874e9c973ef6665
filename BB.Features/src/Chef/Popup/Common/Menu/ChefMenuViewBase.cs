/*
 * Common base for chef menu views. At construction it looks up the panel, the appearing-state
 * holder and every category header node by id. It places a ChefMenuTableNode, sized from the
 * "dish_size" template node, inside "dishes_placeholder", and it gets the category animation
 * component from the factory. Controllers bind a table model with SetDataModel.
 * PlayOpenCategoryAsync then runs the category animation together with optional staggered dish
 * animations that read that bound model. Subclasses implement Hide and raise DishClicked through
 * OnDishClicked.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Common.Menu.Item;
using BB.Features.Chef.Popup.Common.Menu.Navigation;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Content;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.Common.Menu
{
    abstract class ChefMenuViewBase : UiControl, IChefMenuView
    {
        readonly IEnumerable<AbstractTextRendererNode> _headers;
        readonly IChefMenuCategoryComponent _component;
        
        protected readonly IControlComponentHolder MainNode;
        protected readonly IControlComponentHolder AppearingStates;
        protected readonly TableNode DishesTableNode;
        
        protected AbstractTableModel DishesTableDataModel;
        protected bool Visible;

        /// <summary>
        /// Starts with an empty handler, so OnDishClicked can invoke it with no subscribers.
        /// </summary>
        public event Action<DishModel> DishClicked = dish => {};

        protected ChefMenuViewBase(
            ContainerNode node,
            IHierarchicContentManager hierarchicContentManager,
            Func<ContainerNode, IChefMenuCategoryComponent> componentFactory,
            ResizeMode columnResizeMode = default,
            ResizeMode rowResizeMode = default
            )
            : base(node, hierarchicContentManager)
        {
            MainNode = _rootNode.FindById<IControlComponentHolder>("panel");
            AppearingStates = _rootNode.FindById<IControlComponentHolder>("panel_anim");
            DishesTableNode = CreateTableNode(columnResizeMode, rowResizeMode);
            // Every node with this id is collected, and SetHeaderText writes the same text to all
            // of them.
            _headers = _rootNode.FindAllById<AbstractTextRendererNode>("tf_category_name");
            _component = componentFactory(_rootNode);
        }

        private TableNode CreateTableNode(ResizeMode columnResizeMode, ResizeMode rowResizeMode)
        {
            var itemsContainerNode = _rootNode.FindById<ContainerNode>("dishes_placeholder");
            var itemNode = _rootNode.FindById("dish_size");
            // The table fills the placeholder's rectangle, and each cell takes the width and
            // height of the "dish_size" node.
            var tableNode = new ChefMenuTableNode(_rootNode.Game)
            {
                BoundingRect = itemsContainerNode.BoundingRect,
                DefaultColumnWidth = itemNode.BoundingRect.Width,
                DefaultRowHeight = itemNode.BoundingRect.Height,
                DefaultColumnResizeMode = columnResizeMode,
                DefaultRowResizeMode = rowResizeMode,
            };

            itemsContainerNode.AddChild(tableNode);
            return tableNode;
        }

        public abstract void Hide(bool animated = true);

        protected override void OnDispose()
        {
            // The table node was added to the placeholder by this class, so it is detached here
            // before base disposal.
            DishesTableNode.RemoveFromParent();
            base.OnDispose();
        }

        public async Task ShowAsync(bool forceAnimation = false)
        {
            // Repeated calls do nothing once visible unless forced; Visible is set before the
            // await, so a second call during the animation does not replay it.
            if (!Visible || forceAnimation)
            {
                Visible = true;
                await AppearingStates.ToStateAsync("appear");
            }
        }

        public void SetHeaderText(string text) => _headers.SetText(text);

        public void SetDataModel(AbstractTableModel dataModel)
        {
            DishesTableDataModel = dataModel;
            DishesTableNode.DataModel = dataModel;
            // Each new model also resets scrolling to the origin.
            DishesTableNode.ContentOffset = new Vector2D(0, 0);
        }

        public void BlockUserEvents(bool locked) => _rootNode.BlockEvents = locked;

        public Task PlayCloseCategoryAsync(CategoryModel oldCategory, CategoryModel newCategory)
            => _component.PlayCloseCategoryAsync(oldCategory, newCategory);

        /// <summary>
        /// The category animation and the dish animations run concurrently; the returned task
        /// completes when all of them have finished.
        /// </summary>
        public virtual Task PlayOpenCategoryAsync(CategoryModel category, bool animateDishes)
        {
            List<Task> tasks = new List<Task>
            {
                _component.PlayOpenCategoryAsync(category)
            };

            if (animateDishes)
                tasks.Add(PlayShowDishesAnimationsAsync());

            return Task.WhenAll(tasks);
        }

        protected void OnDishClicked(DishModel dish) => DishClicked(dish);

        /// <summary>
        /// Lists indexes column by column, with the row counter as the first Index argument: with 2
        /// columns and 2 rows, the order is (0,0), (1,0), (0,1), (1,1). DishesTableDataModel must
        /// already be set.
        /// </summary>
        protected List<Index> GetDishesLayoutOrderIndexes()
        {
            List<Index> indexes = new List<Index>();

            for (int i = 0; i < DishesTableDataModel.ColumnsCount; i++)
            {
                for (int j = 0; j < DishesTableDataModel.RowsCount; j++) 
                    indexes.Add(new Index(j, i));
            }

            return indexes;
        }

        private Task PlayShowDishesAnimationsAsync()
        {
            var orderedAnimations = new List<IChefMenuDishViewBase>();

            foreach (var index in GetDishesLayoutOrderIndexes())
            {
                var dishModel = DishesTableDataModel.Data(index);

                // Skips empty cells and cells without a live view, so a dish's position in
                // orderedAnimations, not its table index, decides its turn.
                if (dishModel != null && DishesTableNode.TryFindView<IChefMenuDishViewBase, ChefMenuDishViewModel>(m => m == dishModel, out var animation))
                    orderedAnimations.Add(animation);
            }
            
            var playAnimationsTasks = new Task[orderedAnimations.Count];

            for (var index = 0; index < orderedAnimations.Count; index++)
            {
                var animation = orderedAnimations[index];
                // Each found view gets its sequence number, so with three found views the values
                // passed are 0, 1 and 2.
                playAnimationsTasks[index] = animation.ShowAsync(index);
            }

            return Task.WhenAll(playAnimationsTasks);
        }
    }
}
