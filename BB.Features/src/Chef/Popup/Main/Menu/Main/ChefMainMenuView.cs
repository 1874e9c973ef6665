/*
 * Runs the chef main menu popup. Configure binds three dish view-model kinds to views built from
 * their own paths, and each view created through that binding gets dynamic effects and forwards
 * its click, info and missing-ingredient events. The tutorial methods look up a dish view by dish
 * id in DishesTableNode, then highlight it, wait for a click on it, or click it, and they throw
 * FlowCanceledException when the id is not present. Appearing, disappearing and hiding all go
 * through ToAppearingState, which switches states only when the Visible flag changes. The badge
 * and light-swipe animations walk the dishes table and give each matching dish the next stagger
 * order.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Components;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Common.Menu;
using BB.Features.Chef.Popup.Common.Menu.Item;
using BB.Features.Chef.Popup.Common.Menu.Navigation;
using BB.Features.Chef.Popup.Main.Menu.Main.Item;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using ContentSystem;
using Core.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.Main.Menu.Main
{
  internal class ChefMainMenuView : ChefMenuViewBase, IChefMainMenuView, IChefMainMenuTutorialView
  {
    private readonly IUiFactory _uiFactory;
    private readonly IDynamicEffectsService _dynamicEffectsService;
    private readonly AbstractTextRendererNode _categoryProgress;
    /// <summary>
    /// Looked up with FindById, unlike _setTextStates and _mainPanelNode, which use the verifying
    /// lookup.
    /// </summary>
    private readonly IControlComponentHolder _extraDishRewardAnimationStates;
    private readonly IControlComponentHolder _setTextStates;
    private readonly AbstractNode _mainPanelNode;

    /// <summary>
    /// The empty delegates let OnInfoClicked and OnMissingIngredientIndicationShowed raise these
    /// events when nothing has subscribed.
    /// </summary>
    public event Action<int> InfoClicked = delegate { };
    public event Action<int> MissingIngredientIndicationShowed = delegate { };

    public ChefMainMenuView(ContainerNode node, IHierarchicContentManager hierarchicContentManager, IUiFactory uiFactory, IDynamicEffectsService dynamicEffectsService, Func<ContainerNode, IChefMenuCategoryComponent> componentFactory, Func<ContainerNode, IChefMenuCharacterComponent> characterComponentFactory)
      : base(node, hierarchicContentManager, componentFactory, ResizeMode.Fixed, ResizeMode.Expand)
    {
      _uiFactory = uiFactory;
      _dynamicEffectsService = dynamicEffectsService;
      _categoryProgress = _rootNode.FindById<AbstractTextRendererNode>("tf_category_progress");
      _extraDishRewardAnimationStates = _rootNode.FindById<IControlComponentHolder>("benefit_explosion");
      _setTextStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("set_status");
      _mainPanelNode = _rootNode.FindByIdAndVerify<AbstractNode>("panel");
      MenuCharacter = characterComponentFactory(node);
      // The view starts as visible, so ToAppearingState makes SlideIn and ShowStatic do nothing
      // until Hide has set Visible to false.
      Visible = true;
    }

    public IChefMenuCharacterComponent MenuCharacter { get; }

    public void SlideIn()
    {
      ToAppearingState("slide_in", true);
    }

    public void ShowStatic()
    {
      ToAppearingState("main", true);
    }

    public IDisposable HighlightDish(DedicatedRenderNode dedicatedRenderer, int dishId)
    {
      if (!DishesTableNode.TryFindView((ChefMainMenuDishViewModelBase m) => m.Dish.Id == dishId, out IChefMainMenuDishView dishView))
      {
        throw new FlowCanceledException($"Can't find dishView with id {dishId}");
      }

      // A dish view's Views may include components that are not scene nodes. Only the AbstractNode
      // ones can be passed to the highlighter. The caller owns the returned handle.
      AbstractNode[] dishViewDesignerNodes = dishView.Views.OfType<AbstractNode>().ToArray();
      return dedicatedRenderer.Highlight(dishViewDesignerNodes);
    }

    public async Task WaitForClickOnDishAsync(DedicatedRenderNode dedicatedRenderer, int dishId, CancellationToken token)
    {
      if (!DishesTableNode.TryFindView((ChefMainMenuDishViewModelBase m) => m.Dish.Id == dishId, out IChefMainMenuDishView dishView))
      {
        throw new FlowCanceledException($"Can't find dishView with id {dishId}");
      }

      // The using block releases the highlight when the click arrives and also when the token
      // cancels and the await throws.
      using (dishView.HighlightDishView(dedicatedRenderer))
      {
        // Completes on the first DishClicked from this dish view, and the handler is removed
        // afterwards.
        await TaskUtils.FromEvent<DishModel>(
          a => dishView.DishClicked += a,
          a => dishView.DishClicked -= a,
          token);
      }
    }

    public void ClickOnDish(int dishId)
    {
      if (!DishesTableNode.TryFindView((ChefMainMenuDishViewModelBase m) => m.Dish.Id == dishId, out IChefMainMenuDishView dishView))
      {
        throw new FlowCanceledException($"Can't find dishView with id {dishId}");
      }

      // Simulates a user click through the same lookup as the other tutorial methods.
      dishView.DoClick();
    }

    public override void Hide(bool animated = true)
    {
      // Both states pass visible=false, so whichever one is chosen, a Hide that arrives while
      // already hidden changes nothing.
      string state = animated ? "disappear" : "hidden";
      ToAppearingState(state, false);
    }

    public void SetCategoryProgress(int completed, int total)
    {
      _categoryProgress.SetText($"{completed}/{total}");
    }

    /// <summary>
    /// Only ChefMenuDishViewModel cells whose Dish is in the array get a swipe. The order counts
    /// matches in row-major order, so with two columns, matches at (0,1) and (1,0) get orders 0 and
    /// 1.
    /// </summary>
    public void StartLightSwipeAnimation(DishModel[] dishes)
    {
      if (dishes.Length == 0)
      {
        return;
      }

      int swipeOrder = 0;
      for (int row = 0; row < DishesTableDataModel.RowsCount; row++)
      {
        for (int column = 0; column < DishesTableDataModel.ColumnsCount; column++)
        {
          var index = new Index(row, column);
          if (DishesTableDataModel.Data(index) is ChefMenuDishViewModel dishViewModel &&
              dishes.Contains(dishViewModel.Dish))
          {
            SetLightSwipe(dishViewModel, swipeOrder++);
          }
        }
      }
    }

    public override Task PlayOpenCategoryAsync(CategoryModel category, bool animateDishes)
    {
      // The badge animation starts right after the base animation starts, without waiting for it.
      // The returned task covers only the base animation.
      Task task = base.PlayOpenCategoryAsync(category, animateDishes);
      ShowReadyToBeCookedBadgeAnimated();
      return task;
    }

    public void Configure(string dishPath, string featuredDishPath, string secretDishPath)
    {
      // Each entry tells the table which view type, built from which path, to create for a given
      // view-model type.
      IDataViewBinding dataViewBinding =
        new TableNodeBindingBuilder()
          .Add<ChefMainMenuDishViewModel, ChefMainMenuDishView<ChefMainMenuDishViewModel>>(() => CreateMenuView<ChefMainMenuDishView<ChefMainMenuDishViewModel>>(dishPath))
          .Add<ChefMainMenuDishFeaturedViewModel, ChefMainMenuDishView<ChefMainMenuDishFeaturedViewModel>>(() => CreateMenuView<ChefMainMenuDishView<ChefMainMenuDishFeaturedViewModel>>(featuredDishPath))
          .Add<ChefMainMenuDishSecretViewModel, ChefMainMenuDishView<ChefMainMenuDishSecretViewModel>>(() => CreateMenuView<ChefMainMenuDishView<ChefMainMenuDishSecretViewModel>>(secretDishPath))
          .Build();

      DishesTableNode.Binding = dataViewBinding;
    }

    public Task AnimateExtraDishRewardsAsync()
    {
      return _extraDishRewardAnimationStates.ToStateAsync("anim");
    }

    public void SetRewardText(bool isCompleted)
    {
      _setTextStates.ToState(isCompleted ? "completed" : "uncompleted");
    }

    public IDisposable HighlightMenu(DedicatedRenderNode dedicatedRenderer)
    {
      return dedicatedRenderer.Highlight(_mainPanelNode);
    }

    private TView CreateMenuView<TView>(string dishPath)
      where TView : IChefMainMenuDishView
    {
      // The dynamic effects come from the folder that holds the dish's path. They are applied to
      // every ContainerNode among the view's components.
      TView view = _uiFactory.Create<TView>(dishPath, true);
      string dynamicEffectsFolder = PathUtils.GetFolderPath(dishPath);
      foreach (GameComponent component in view.Views)
      {
        if (component is ContainerNode containerNode)
        {
          _dynamicEffectsService.ActivateDynamicEffects(containerNode, dynamicEffectsFolder);
        }
      }

      SetupDishView(view);
      return view;
    }

    private void SetupDishView(IChefMainMenuDishView view)
    {
      view.DishClicked += OnDishClicked;
      view.InfoClicked += OnInfoClicked;
      view.MissingIngredientIndicationShowed += OnMissingIngredientIndicationShowed;
    }

    private void OnInfoClicked(int dishId)
    {
      InfoClicked(dishId);
    }

    private void OnMissingIngredientIndicationShowed(int dishId)
    {
      MissingIngredientIndicationShowed(dishId);
    }

    private void SetLightSwipe(ChefMenuDishViewModel model, int order)
    {
      // The cast to object forces reference equality, so the match is the view bound to this exact
      // model instance. If no view is found, nothing happens.
      if (DishesTableNode.TryFindView((ChefMainMenuDishViewModelBase m) => (object)m == model, out IChefMainMenuDishView dishView))
      {
        // Dishes that were already cooked get the regular swipe. Dishes never cooked get the
        // first-time variant.
        if (model.Dish.WasCooked)
        {
          dishView.SetLightSwipe(order);
        }
        else
        {
          dishView.SetMakeFirstTimeLightSwipe(order);
        }
      }
    }

    private void ShowReadyToBeCookedBadgeAnimated()
    {
      // Walks the dishes in layout order. The order counter advances only for dishes that actually
      // show a badge, so the stagger has no gaps. For example, if only the second and fifth dishes
      // have badges, they get orders 0 and 1.
      var dishesLayoutOrderIndexes = GetDishesLayoutOrderIndexes();
      int order = 0;
      foreach (var i in dishesLayoutOrderIndexes)
      {
        if (DishesTableDataModel.Data(i) is ChefMainMenuDishViewModelBase model &&
            model.HasAnimatedBadge &&
            DishesTableNode.TryFindView((ChefMainMenuDishViewModelBase m) => m == model, out IChefMainMenuDishView dishView))
        {
          if (model.Dish.WasCooked)
          {
            dishView.ShowReadyToBeCooked(order);
          }
          else
          {
            dishView.ShowMakeFirstTime(order);
          }
          order++;
        }
      }
    }

    private void ToAppearingState(string state, bool visible)
    {
      // The guard keeps repeated calls with the same visibility from replaying the state
      // transition.
      if (Visible != visible)
      {
        Visible = visible;
        AppearingStates.ToState(state);
      }
    }
  }
}
