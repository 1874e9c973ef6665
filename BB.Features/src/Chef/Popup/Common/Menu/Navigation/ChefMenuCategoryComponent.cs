/*
 * Plays category open and close transitions on the menu panel and the category-set nodes. At
 * construction, the "panel" and "btns_order" holders are looked up with verification, and the
 * "set_" and "bg_states_set_" nodes are gathered into dictionaries that the methods index by
 * category set OrderId. Every state name is built from category or set OrderIds, so the node
 * states must follow those numbers.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Common.Menu.Navigation
{
    class ChefMenuCategoryComponent : IChefMenuCategoryComponent
    {
        readonly IControlComponentHolder _menuStates;
        
        readonly Dictionary<int, ControlNode> _setNodes;
        readonly Dictionary<int, ControlNode> _setBackgroundNodes;
        readonly IControlComponentHolder _setStates;
        
        public ChefMenuCategoryComponent(ContainerNode rootNode)
        {
            _menuStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("panel");
            _setStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("btns_order");
         
            _setNodes = rootNode.FindIndexed<ControlNode>("set_");
            _setBackgroundNodes = rootNode.FindIndexed<ControlNode>("bg_states_set_");
        }
        
        public Task PlayCloseCategoryAsync(CategoryModel oldCategory, CategoryModel newCategory)
        {
            // The panel always plays the close state of the old category, for example "back_3"
            // when the old OrderId is 3.
            List<Task> tasks = new List<Task> { _menuStates.ToStateAsync($"back_{oldCategory.OrderId}")};

            //set new background state directly like current one is changed
            SetCategoryBackgroundState(newCategory);
            
            // Example for a change of set: old category 3 in set 1 and new category 5 in set 2
            // give "set_1_2", "cat_3_close_down" on set node 1 and "cat_5_open_down" on set node
            // 2, since 5 > 3.
            if (oldCategory.CategorySetId != newCategory.CategorySetId)
            {
                string setDirection = newCategory.OrderId > oldCategory.OrderId ? "down" : "up";
                
                tasks.Add(_setStates.ToStateAsync($"set_{oldCategory.CategorySet.OrderId}_{newCategory.CategorySet.OrderId}"));
                
                tasks.Add(_setNodes[oldCategory.CategorySet.OrderId].ToStateAsync($"cat_{oldCategory.OrderId}_close_{setDirection}"));
                tasks.Add(_setNodes[newCategory.CategorySet.OrderId].ToStateAsync($"cat_{newCategory.OrderId}_open_{setDirection}"));
            }
            else
            {
                // Within the same set, the node jumps straight to "cat_{OrderId}" without
                // animation, and nothing is added to the awaited tasks.
                _setNodes[newCategory.CategorySet.OrderId].ToState($"cat_{newCategory.OrderId}");
            }

            return Task.WhenAll(tasks);
        }

        public Task PlayOpenCategoryAsync(CategoryModel category)
        {
            SetCategoryBackgroundState(category);

            // The background state is set at once, and only the panel's "open_{OrderId}" state is
            // awaited.
            return _menuStates.ToStateAsync($"open_{category.OrderId}");
        }
        
        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException when no background node matches the
        /// set's OrderId.
        /// </summary>
        void SetCategoryBackgroundState(CategoryModel category) =>
            _setBackgroundNodes[category.CategorySet.OrderId].ToState(category.IsLocked ? "locked" : "unlocked");
    }
}
