/*
 * Base view for a seed button. SetData shows a model's seed name on every "seed_name" node, the
 * required water as text and the seed's ingredient image in a placeholder. Image nodes live in a
 * dictionary keyed by image path, handed in through WithIngredientsCache and shared with other
 * buttons. A path already loaded reuses its node, which is moved into this button.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Chef.Popup.Garden.SeedsMenu.Models;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Garden.SeedsMenu.Views {
	internal abstract class ChefGardenSeedButtonViewBase<TViewModel> : UiControl, IDataView<TViewModel>
		where TViewModel : ChefGardenSeedButtonViewModelBase {
		/// <summary>
		/// Set by SetData for subclasses to use.
		/// </summary>
		protected TViewModel Model;

		private readonly IRemoteResourceLoader _loader;
		private readonly ContainerNode _seedPlaceholder;
		private readonly AbstractTextRendererNode _waterAmount;
		private readonly List<AbstractTextRendererNode> _seedNameNodes;
		private RemoteResourceNode<RemoteResourceContentView> _ingredient;
		/// <summary>
		/// Must be set through WithIngredientsCache before the first SetData, since
		/// SetIngredientImage uses it without a null check.
		/// </summary>
		private Dictionary<string, RemoteResourceNode<RemoteResourceContentView>> _ingredientsCache;

		protected ChefGardenSeedButtonViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader loader) : base(rootNode, contentManager) {
			_loader = loader;
			_seedPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("ingredient_ph");
			_waterAmount = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_amount_water");
			_seedNameNodes = rootNode.FindAllById<AbstractTextRendererNode>("seed_name").VerifyElementsNotNullOrEmpty("seed_name");

			Views = new[] {
				rootNode
			};
		}

		public IReadOnlyList<GameComponent> Views { get; }

		/// <summary>
		/// Taken from the content's bounding rectangle.
		/// </summary>
		public Size ItemSize {
			get { return Content.BoundingRect.Size(); }
		}

		public virtual void SetData(TViewModel model, int tag = 0) {
			Model = model;
			SetIngredientImage(model.ImagePath);
			_waterAmount.SetText(model.Seed.RequiredWaterAmount.ToString());
			// Every node with id "seed_name" gets the same name.
			_seedNameNodes.SetText(model.Seed.Name);
		}

		/// <summary>
		/// Returns this so it can be chained after construction.
		/// </summary>
		public ChefGardenSeedButtonViewBase<TViewModel> WithIngredientsCache(
			Dictionary<string, RemoteResourceNode<RemoteResourceContentView>> cache) {
			_ingredientsCache = cache;
			return this;
		}

		private void SetIngredientImage(string imagePath) {
			// Detaches the image shown for the previous model. The node stays in the cache for
			// reuse.
			if (_ingredient != null) {
				_seedPlaceholder.RemoveChild(_ingredient, ComponentRemoveMode.JustRemove);
			}

			// On a hit, _ingredient becomes the cached node. On a miss, a node is created with the
			// placeholder's bounds, given the path and stored under that path.
			if (!_ingredientsCache.TryGetValue(imagePath, out _ingredient)) {
				_ingredient = new RemoteResourceNode<RemoteResourceContentView>(_seedPlaceholder.Game, _loader);
				_ingredient.BoundingRect = _seedPlaceholder.BoundingRect;
				_ingredient.Path = imagePath;
				_ingredientsCache[imagePath] = _ingredient;
			}
			// A cached node may still sit in another button's placeholder. It is detached there
			// first, so one node shows in only one button at a time.
			if (_ingredient.HasParent()) {
				_ingredient.RemoveFromParent(ComponentRemoveMode.JustRemove);
			}
			_seedPlaceholder.AddChild(_ingredient);
		}
	}
}
