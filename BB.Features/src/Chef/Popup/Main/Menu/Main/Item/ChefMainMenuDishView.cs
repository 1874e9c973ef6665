/*
 * Drives a main-menu dish card, generic over the dish view-model type. The constructor finds the
 * named nodes, hands the root to the dish view presenter, and subscribes the info and back
 * buttons. It also creates one dynamic ingredient component per indexed container, plus a
 * missing-ingredient component. Setting data clears loaded ingredients, sets the name, empties the
 * swipe light, forwards the model to the presenter and rebuilds the missing-ingredient indication.
 * Ingredients load only when the info button flips the card over, and they are unloaded when it
 * flips back, on new data, or on dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Assets.Components;
using BB.Assets.Download;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.Menu;
using BB.Features.Chef.Popup.Common.Menu.Item;
using BB.Features.Chef.Popup.Main.IngredientsBar;
using BB.Features.Chef.Popup.Main.Menu.Main.Item.DishIngredients;
using BB.Features.Chef.Popup.Main.Menu.Main.Item.MissingIngredient;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Core.Utils;
using Monosyne.Events;

namespace BB.Features.Chef.Popup.Main.Menu.Main.Item
{
	internal class ChefMainMenuDishView<TViewModel> : ChefMenuDishViewBase<TViewModel>, IChefMainMenuDishView
		where TViewModel : ChefMainMenuDishViewModelBase
	{
		private readonly IChefMainMenuDishViewPresenter _menuDishViewPresenter;
		private readonly IControlComponentHolder _ingredientsStates;
		private readonly IControlComponentHolder _swipeLight;
		private readonly ContainerNode[] _ingredientsContainers;
		private readonly AbstractTextRendererNode _name;
		private readonly IControlComponentHolder _dishNameHolder;
		private readonly ContainerNode _dishNameContainer;
		private readonly List<IDisposable> _dishIngredientLayersDisposables;
		private readonly List<IDynamicViewComponent<IChefMainMenuDishIngredientView>> _dishIngredientComponents;
		private readonly IDynamicViewComponent<IChefMenuDishMissingIngredientView> _missingIngredientComponent;

		public event Action<int> InfoClicked = (a) => {};
		public event Action<int> MissingIngredientIndicationShowed = (a) => { };

		public ChefMainMenuDishView(ContainerNode rootNode, IHierarchicContentManager contentManager,
			IRemoteResourceLoader remoteResourceLoader, IDishIngredientComponentFactory componentsFactory,
			IChefMainMenuDishViewPresenter menuDishViewPresenter) : base(rootNode, contentManager, remoteResourceLoader)
		{
			_menuDishViewPresenter = menuDishViewPresenter;
			_menuDishViewPresenter.SetupView(rootNode);

			_ingredientsStates = _rootNode.FindById<IControlComponentHolder>("ingredients_states");
			// Containers are ordered by their index key, so array position i receives ingredient i
			// in SetIngredients.
			_ingredientsContainers = _rootNode.FindIndexed<ContainerNode>("ingredient_container_")
				.OrderBy(c => c.Key)
				.Select(c => c.Value)
				.ToArray();

			_swipeLight = _rootNode.FindById<IControlComponentHolder>("swipe_light");
			_name = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("dish_name");
			_dishNameHolder = _rootNode.FindById<IControlComponentHolder>("dish_name_container");

			// The node found as a state holder is reused as a container for event handlers; the
			// cast gives null if it is not a ContainerNode.
			_dishNameContainer = _dishNameHolder as ContainerNode;

			AbstractButtonNode infoButton = _rootNode.FindById<AbstractButtonNode>("btn_info");
			infoButton.Clicked += OnInfoClicked;

			AbstractButtonNode infoBackButton = _rootNode.FindById<AbstractButtonNode>("btn_info_back");
			infoBackButton.Clicked += OnInfoBackClicked;

			// Both lists are sized to the container count: one component per container and at most
			// one layer disposable per loaded ingredient.
			_dishIngredientLayersDisposables = new List<IDisposable>(_ingredientsContainers.Length);
			_dishIngredientComponents = new List<IDynamicViewComponent<IChefMainMenuDishIngredientView>>(
				_ingredientsContainers.Length);

			foreach (ContainerNode ingredientNode in _ingredientsContainers)
			{
				_dishIngredientComponents.Add(componentsFactory.CreateDishIngredientDynamicComponent(ingredientNode));
			}

			ContainerNode ingredientContainer = _rootNode.FindById<ContainerNode>("missing_ingredient_ph");

			_missingIngredientComponent =
				componentsFactory.CreateMissingIngredientDynamicComponent(ingredientContainer);

			ExtractLayers();
		}

		public void SetLightSwipe(int order)
		{
			// The order is embedded in the state name; for example, order 3 gives "swipe_show_3".
			// The next three methods build their names the same way with their own prefixes.
			_swipeLight.ToState(string.Format("swipe_show_{0}", order));
		}

		public void SetMakeFirstTimeLightSwipe(int order)
		{
			_swipeLight.ToState(string.Format("mft_swipe_show_{0}", order));
		}

		public void ShowReadyToBeCooked(int order)
		{
			CheckReadyHolder.ToState(string.Format("rtbc_show_{0}", order));
		}

		public void ShowMakeFirstTime(int order)
		{
			CheckReadyHolder.ToState(string.Format("mft_show_{0}", order));
		}

		public IDisposable HighlightDishView(DedicatedRenderNode dedicatedRenderer)
		{
			return dedicatedRenderer.HighlightWidgets(DishButton);
		}

		protected override void OnDispose()
		{
			// Layer disposables run before the components they came from are disposed.
			ClearIngredients();
			_dishIngredientComponents.DisposeAll();

			_menuDishViewPresenter.Dispose();
			((IDisposable)_missingIngredientComponent).Dispose();

			base.OnDispose();
		}

		protected override void SetDataInternal(TViewModel model)
		{
			ClearIngredients();
			base.SetDataInternal(model);

			_name.SetText(model.Dish.Name);

			DisableLightSwipe();

			_menuDishViewPresenter.SetData(model);

			UpdateMissingIndication();
		}

		protected override string GetCheckReadyState(DishModel dish)
		{
			const string makeFirstTime = "make_first_time";
			// A dish that is ready to cook but was never cooked gets "make_first_time". Otherwise
			// the base class chooses; for example, ReadyToCook with WasCooked true falls through.
			return dish.ReadyToCook && !dish.WasCooked ? makeFirstTime : base.GetCheckReadyState(dish);
		}

		private void OnInfoClicked()
		{
			// Ingredients are loaded here rather than in SetData, so they exist only while the
			// ingredient side is shown.
			SetIngredients();
			MainStates.ToState("show_ingredients");
			InfoClicked(CurrentViewModel.Dish.Id);
		}

		private void OnInfoBackClicked()
		{
			TurnOverDish();
		}

		private void UpdateMissingIndication()
		{
			// Resetting first means a model without an indicator ends with the component unloaded
			// and the name holder in "missing_ingredient_off".
			ResetMissingIngredientIndication();

			if (CurrentViewModel.HasMissingIngredientIndicator)
			{
				_missingIngredientComponent.BeginLoad(v => v.SetData(CurrentViewModel.MissingIngredientIndicator));

				_dishNameHolder.ToState("missing_ingredient_on");
				_dishNameContainer.AddEventHandler("missing_ingredient", (Event e) =>
				{
					// The handler reads CurrentViewModel when the event fires, so it reports
					// whichever dish is bound at that moment.
					MissingIngredientIndicationShowed(CurrentViewModel.Dish.Id);
				});
			}
		}

		private void ResetMissingIngredientIndication()
		{
			_dishNameContainer.EventFilters.Clear();
			_missingIngredientComponent.Unload();
			_dishNameHolder.ToState("missing_ingredient_off");
		}

		private void DisableLightSwipe()
		{
			_swipeLight.ToState("empty");
		}

		private void SetIngredients()
		{
			ClearIngredients();

			ChefIngredientKitchenViewModel[] ingredients = CurrentViewModel.Ingredients;
			// The state name carries the ingredient count; for example, three ingredients select
			// "ingredients_3". More ingredients than containers would make the indexing below
			// throw.
			_ingredientsStates.ToState($"ingredients_{ingredients.Length}");
			for (int i = 0; i < ingredients.Length; i++)
			{
				// This variable is declared per iteration, so each lambda captures its own slot.
				// The load callback fills it, and the wrapper reads it later. It stays null if the
				// load callback has not run, which is why disposal goes through DisposeIfNotNull.
				IDisposable extractLayersDisposable = null;

				ChefIngredientKitchenViewModel viewModel = ingredients[i];
				ContainerNode container = _ingredientsContainers[i];

				_dishIngredientComponents[i].BeginLoad(v =>
				{
					v.SetData(viewModel);
					// Extract in the parent of the component placeholder.
					extractLayersDisposable = v.ExtractLayers(container.Parent as ContainerNode, container);
				});

				_dishIngredientLayersDisposables.Add(new Disposable(() =>
				{
					extractLayersDisposable.DisposeIfNotNull();
				}));
			}
		}

		private void TurnOverDish()
		{
			MainStates.ToState("show_dish");
			ClearIngredients();
		}

		private void ClearIngredients()
		{
			// The list is emptied after disposal, so a later SetIngredients starts with no stale
			// disposables.
			_dishIngredientLayersDisposables.DisposeAll();
			_dishIngredientLayersDisposables.Clear();
			_dishIngredientComponents.ForEach(c => c.Unload());
		}
	}
}
