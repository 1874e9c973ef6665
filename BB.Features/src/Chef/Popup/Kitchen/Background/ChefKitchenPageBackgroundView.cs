/*
 * Maps background requests onto named states of three state-holding nodes found under the root.
 * "bg" holds the kitchen entry states, "bg_category" holds set, appliance and set-switch states,
 * and "secret_unlock" holds the secret unlock animation. State names are built from order ids; for
 * example, switching from set 2 to set 3 becomes "set_2_3". The tutorial highlight nodes are
 * collected once, at construction.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Chef.Popup.Main;
using BB.Features.Chef.Popup.Main.Background;
using BB.Features.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Kitchen.Background
{
	internal class ChefKitchenPageBackgroundView : IChefKitchenPageBackgroundView, IChefMainPageBackgroundTutorialView
	{
		private readonly IControlComponentHolder _backgroundNode;
		private readonly IControlComponentHolder _categoriesStates;
		private readonly IControlComponentHolder _secretCategoryStates;
		private readonly AbstractNode[] _tutorialNodes;

		public ChefKitchenPageBackgroundView(ContainerNode rootNode)
		{
			_backgroundNode = rootNode.FindById<IControlComponentHolder>("bg");
			_categoriesStates = rootNode.FindById<IControlComponentHolder>("bg_category");
			_secretCategoryStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("secret_unlock");

		    _tutorialNodes = rootNode.FindAllById<AbstractNode>("tutorial_highlight").ToArray();
		}

		public Task AnimateApplianceUpdateAsync(int orderId)
		{
			// Animated variant of ShowAppliance: category 4 plays "category_4_animated", and the
			// returned task lets the cooking flow await its end.
			return _categoriesStates.ToStateAsync($"category_{orderId}_animated");
		}

		public void ShowAppliance(int orderId)
		{
			_categoriesStates.ToState($"category_{orderId}");
		}

		public void ShowSet(int setOrderId)
		{
		    _categoriesStates.ToState($"set_{setOrderId}");
		}

		public void GoToKitchen(AppearanceEffect effect, ChefDishType dishType)
		{
		    string stateName = null;
		    switch (effect)
		    {
		        case AppearanceEffect.Animated:
		            // The four entry states come from effect × dish type: transition,
		            // special_transition, kitchen_static and special_static.
		            stateName = dishType == ChefDishType.Regular ? "transition" : "special_transition";
		            break;
		            case AppearanceEffect.Static:
		                stateName = dishType == ChefDishType.Regular ? "kitchen_static" : "special_static";
                        break;
		    }
			_backgroundNode.ToState(stateName);
		}

		public Task PlaySecretCategoryUnlockAnimationAsync()
		{
			return _secretCategoryStates.ToStateAsync("anim");
		}

		public void AnimateSwitchSets(int previousOrderId, int newOrderId)
		{
            _categoriesStates.ToState($"set_{previousOrderId}_{newOrderId}");
        }

        /// <summary>
        /// Highlights every node with the id "tutorial_highlight" through the given renderer and
        /// returns that renderer's disposable to the caller.
        /// </summary>
        public IDisposable HighlightNodes(DedicatedRenderNode dedicatedRenderer)
		{
			return dedicatedRenderer.Highlight(_tutorialNodes);
		}
	}
}
