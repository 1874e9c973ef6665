/*
 * Hosts the list of friends' help requests. It builds a fixed-row TableNode inside the friends
 * list container, takes the row size from the item_bounds template, and creates row views from the
 * content path given to Initialize. Every row view shares one ingredient image cache owned here.
 * Rows report clicks and expiry through the observer methods, which re-raise them as this
 * component's events. UpdateTableDataModel swaps in a new data model and switches the scroll bar
 * and empty-list label states; Dispose disposes the cached images and detaches the table.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Chef.External.Bsn.HelpFriendsPopup.TableComponent.ViewModels;
using BB.Features.Resources.Remote;
using BB.Features.SocialNetwork.Friends.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.UI.ScrollBehavior;
using BB.Utils;
using ContentSystem;
using Monosyne;
using Monosyne.Components;
using Monosyne.MVC;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using MathHelper = Monosyne.Utils.MathHelper;
using Size = Monosyne.Size;
using TableNode = Monosyne.Scene.V3.Widgets.TableNode;

namespace BB.Features.Chef.External.Bsn.HelpFriendsPopup.TableComponent
{
	internal class ChefHelpFriendsTableComponent : IChefHelpFriendsTableComponent, IDisposable, IChefHelpFriendsTableItemViewObserver
	{
		/// <summary>
		/// Each event starts with an empty delegate, so raising it when nothing has subscribed does
		/// not throw.
		/// </summary>
		public event Action<ChefHelpFriendsTableItemViewModel> IngredientButtonClicked = delegate
		{
		};
		public event Action<ChefHelpFriendsTableItemViewModel> HelpButtonClicked = delegate
		{
		};
		public event Action<ChefHelpFriendsTableItemViewModel> DeclineButtonClicked = delegate
		{
		};
		public event Action<ChefHelpFriendsTableItemViewModel> RequestExpired = delegate
		{
		};

		private readonly IUiFactory _uiFactory;
		private readonly TableNode _table;
		private readonly int _visibleItemsCount;
		/// <summary>
		/// Keyed by request id. It is handed to every row view so an ingredient image node outlives
		/// row reuse, and its nodes are disposed here rather than by the views.
		/// </summary>
		private readonly Dictionary<string, RemoteResourceNode<RemoteResourceContentView>> _ingredientsCache;
		private readonly IControlComponentHolder _scrollBarStates;
		private readonly IControlComponentHolder _noRequestsLabelStates;

		public ChefHelpFriendsTableComponent(ContainerNode rootNode, IUiFactory uiFactory)
		{
			_uiFactory = uiFactory;
			_ingredientsCache = new Dictionary<string, RemoteResourceNode<RemoteResourceContentView>>();

			Rectangle itemBounds = rootNode.FindById("item_bounds").BoundingRect;
			var scrollBehavior = new FixedWindowScrollBehaviour(ScrollMode.Default, (float)itemBounds.Height, NodeUtils.GetFramePulse(rootNode), false, 500);
			AbstractScrollBarNode scrollBar = rootNode.FindById<AbstractScrollBarNode>("scroll_bar");
			var tableContainer = rootNode.FindByIdAndVerify<ContainerNode>("friends_list_container");

			_scrollBarStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("scroll_bar_container");
			_noRequestsLabelStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("text_no_requests");

			// Number of rows that fit the container, rounded to the nearest whole row: a 400-high
			// container with 90-high items gives 4.44, so 4.
			_visibleItemsCount = MathHelper.Round((float)tableContainer.BoundingRect.Height / (float)itemBounds.Height);
			var table = new TableNode(rootNode.Game, null, 0)
			{
				BoundingRect = tableContainer.BoundingRect,
				DefaultColumnResizeMode = ResizeMode.Fix,
				DefaultRowResizeMode = ResizeMode.Fix,
				DefaultColumnWidth = itemBounds.Width,
				DefaultRowHeight = itemBounds.Height,
				VerticalBar = scrollBar,
				SizeMode = SizeMode.Restricted,
				ScrollBehaviour = scrollBehavior
			};
			_table = table;

			tableContainer.AddChild(_table);
		}

		public void Initialize(string path)
		{
			_table.Binding = CreateBinding(path);
		}

		public void UpdateTableDataModel(IReadOnlyList<ChefHelpFriendsTableItemViewModel> viewModels)
		{
			// The scroll bar is shown only when there are more rows than fit, so 5 models with 4
			// visible gives full. An empty list shows the no-requests label instead.
			_scrollBarStates.ToState(viewModels.Count > _visibleItemsCount ? "full" : "empty");
			_noRequestsLabelStates.ToState(viewModels.Count > 0 ? "invisible" : "visible");
			_table.DataModel = new ChefHelpFriendsTableViewModel(viewModels);
		}

		public void NotifyIngredientButtonClicked(ChefHelpFriendsTableItemViewModel viewModel)
		{
			IngredientButtonClicked(viewModel);
		}

		public void NotifyHelpButtonClicked(ChefHelpFriendsTableItemViewModel viewModel)
		{
			HelpButtonClicked(viewModel);
		}

		public void NotifyDeclineButtonClicked(ChefHelpFriendsTableItemViewModel viewModel)
		{
			DeclineButtonClicked(viewModel);
		}

		public void NotifyRequestExpired(ChefHelpFriendsTableItemViewModel viewModel)
		{
			RequestExpired(viewModel);
		}

		/// <summary>
		/// Each cached ingredient node is detached and disposed before the table itself leaves its
		/// container.
		/// </summary>
		public void Dispose()
		{
			_ingredientsCache.Values.ForEach(ingredient =>
			{
				ingredient.RemoveFromParentSafe(ComponentRemoveMode.Dispose);
				ingredient.Dispose();
			});

			_table.RemoveFromParent(ComponentRemoveMode.RemoveAndJoinChildren);
		}

		private IDataViewBinding CreateBinding(string path)
		{
			var tableNodeBindingBuilder = new TableNodeBindingBuilder();
			// The count passed along with the view factory is one more than the rows that fit, 5
			// when 4 fit; each view is built by CreateView.
			return tableNodeBindingBuilder.Add<ChefHelpFriendsTableItemViewModel, ChefHelpFriendsTableItemView>(() => CreateView(path), _visibleItemsCount + 1).Build();
		}

		private ChefHelpFriendsTableItemView CreateView(string path)
		{
			// The cache has to be attached before the view receives data, because
			// SetIngredientImage reads it. The observer link routes the row's clicks and expiry
			// back to this component.
			ChefHelpFriendsTableItemView item = _uiFactory.Create<ChefHelpFriendsTableItemView>(path, true).WithIngredientsCache(_ingredientsCache);
			item.SetObserver(this);
			return item;
		}
	}
}
