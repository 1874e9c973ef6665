/*
 * Places trade offer ingredient views into indexed placeholder nodes and switches a state named
 * after the number of views. Every view gets the same touch predicate. Dispose detaches and
 * disposes the views from the last setup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Pantry.TradeOffer
{
    internal class ChefTradeOfferIngredientsComponent : IChefTradeOfferIngredientsComponent, IDisposable
    {
        private readonly Dictionary<int, ContainerNode> _viewPlaceholders;
        private readonly IControlComponentHolder _templateCountStates;

        private IReadOnlyList<IChefTradeOfferIngredientView>? _views;
        
        public ChefTradeOfferIngredientsComponent(ContainerNode rootNode)
        {
            // Placeholders are keyed by the index in ids that start with "item_". Setup uses keys
            // 0 to Count-1, so three views need keys 0, 1 and 2 and select the state
            // "show_3_items".
            _viewPlaceholders = rootNode.FindIndexed<ContainerNode>("item_");
            _templateCountStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("ingredient_states");
        }
        
        public void SetupIngredientTemplates(IReadOnlyList<IChefTradeOfferIngredientView> views)
        {
            _views = views;
            int ingredientCount = views.Count;
            _templateCountStates.ToState($"show_{ingredientCount}_items");
            // The predicate denies a touch when the point lies inside any placeholder's bounding
            // rect, empty slots included. As a result, views ignore touches over every ingredient
            // slot.
            Func<Point, bool> isTouchAllowedFunc = point =>
                _viewPlaceholders.Values.Any(v => v.IsInPoint(point, v.BoundingRect)) == false;
            for (int i = 0; i < views.Count; i++)
            {
                views[i].IsTouchAllowedFunc = isTouchAllowedFunc;
                _viewPlaceholders[i].AddChild(views[i]);
            }
        }

        public void Dispose()
        {
            // _views is null before setup, so Dispose without a setup does nothing. Each view is
            // removed from its parent before it is disposed.
            _views?.ForEach(DisposeView);
        }
        
        private static void DisposeView(IChefTradeOfferIngredientView view)
        {
            view.RemoveFromParentSafe();
            view.Dispose();
        }
    }
}
