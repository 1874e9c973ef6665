/*
 * Presents a popup listing friends' ingredient requests and passes user actions up to its owner.
 * The table component and the helps-count area component are built from the root node by injected
 * factories, and the request counter text and its state holder are looked up by id. Setup
 * initializes the table with a template path, subscribes to both components and then calls Update,
 * which pushes the view model into both components and refreshes the counter. Table and timer
 * events are re-raised through the popup's own events, and OnDispose unsubscribes and disposes
 * both components before the base disposal runs.
 */
using System;
using BB.Assets;
using BB.Features.Chef.External.Bsn.HelpFriendsPopup.TableComponent;
using BB.Features.Chef.External.Bsn.HelpFriendsPopup.TableComponent.ViewModels;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.Bsn.HelpFriendsPopup
{
	// ReSharper disable once UnusedType.Global
	internal class ChefHelpFriendsPopup : Popup<Unit>, IChefHelpFriendsPopup
	{
		/// <summary>
		/// Each event starts with an empty handler, so the forwarding methods below can invoke it
		/// without a null check even when nobody has subscribed.
		/// </summary>
		public event Action GiftingLimitationsTimerExpired = () => { };
		public event Action<ChefHelpFriendsTableItemViewModel> IngredientButtonClicked = (_) => { };
		public event Action<ChefHelpFriendsTableItemViewModel> HelpButtonClicked = (_) => { };
		public event Action<ChefHelpFriendsTableItemViewModel> DeclineButtonClicked = (_) => { };
		public event Action<ChefHelpFriendsTableItemViewModel> RequestExpired = (_) => { };

		private readonly IChefHelpFriendsTableComponent _chefHelpFriendsTableComponent;
		private readonly IChefHelpsCountAreaComponent _chefHelpsCountAreaComponent;
		private readonly AbstractTextRendererNode _requestsCounter;
		private readonly IControlComponentHolder _requestsCounterStates;

		public ChefHelpFriendsPopup(ContainerNode rootNode, IHierarchicContentManager contentManager,
			Func<ContainerNode, IChefHelpFriendsTableComponent> chefHelpFriendsTableComponentFactory,
			Func<ContainerNode, IChefHelpsCountAreaComponent> helpsCountAreaComponentFactory) : base(rootNode,
			contentManager)
		{
			_chefHelpFriendsTableComponent = chefHelpFriendsTableComponentFactory(rootNode);
			_chefHelpsCountAreaComponent = helpsCountAreaComponentFactory(rootNode);
			// All node lookups use FindByIdAndVerify, so the layout must contain these ids when
			// the popup is constructed.
			_requestsCounter = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_counter_request");
			_requestsCounterStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("title_box_request");
			
			// The back button is handed to the base popup's close handling.
			HandleCloseButton(rootNode.FindByIdAndVerify<Monosyne.Scene.V3.Widgets.AbstractButtonNode>("back_btn"));
		}

		public void Setup(string templateResourcePath, ChefIngredientRequestsViewModel requestsViewModel)
		{
			// The table is initialized with the template path before it receives any data from the
			// Update call at the end of Setup.
			_chefHelpFriendsTableComponent.Initialize(templateResourcePath);
			_chefHelpFriendsTableComponent.IngredientButtonClicked += OnIngredientButtonClicked;
			_chefHelpFriendsTableComponent.HelpButtonClicked += OnHelpButtonClicked;
			_chefHelpFriendsTableComponent.DeclineButtonClicked += OnDeclineButtonClicked;
			_chefHelpFriendsTableComponent.RequestExpired += OnRequestExpired;
			_chefHelpsCountAreaComponent.TimerExpired += OnHelpsAreaTimerExpired;
			Update(requestsViewModel);
		}

		public void Update(ChefIngredientRequestsViewModel requestsViewModel)
		{
			_chefHelpFriendsTableComponent.UpdateTableDataModel(requestsViewModel.ChefIngredientRequestModels);
			_chefHelpsCountAreaComponent.Update(requestsViewModel);
			
			var requestsLimit = requestsViewModel.RequestsLimit;
			// The opened count is capped at the limit: with 7 requests and a limit of 5 the
			// counter shows "5/5" in state "full", and with 3 requests it shows "3/5" in state
			// "not_full".
			var currentOpenedRequestsCount = requestsViewModel.ChefIngredientRequestModels.Count > requestsLimit
				? requestsLimit
				: requestsViewModel.ChefIngredientRequestModels.Count;
			_requestsCounter.SetText($"{currentOpenedRequestsCount}/{requestsLimit}");
			_requestsCounterStates.ToState(currentOpenedRequestsCount >= requestsLimit ? "full" : "not_full");
		}

		protected override void OnDispose()
		{
			_chefHelpFriendsTableComponent.IngredientButtonClicked -= OnIngredientButtonClicked;
			_chefHelpFriendsTableComponent.HelpButtonClicked -= OnHelpButtonClicked;
			_chefHelpFriendsTableComponent.DeclineButtonClicked -= OnDeclineButtonClicked;
			_chefHelpFriendsTableComponent.RequestExpired -= OnRequestExpired;
			// Handlers are removed before each component is disposed, and base disposal runs last.
			_chefHelpFriendsTableComponent.Dispose();
			_chefHelpsCountAreaComponent.TimerExpired -= OnHelpsAreaTimerExpired;
			_chefHelpsCountAreaComponent.Dispose();
			
			base.OnDispose();
		}

		/// <summary>
		/// These handlers only forward the table's item view model, unchanged, to the matching
		/// public event.
		/// </summary>
		private void OnIngredientButtonClicked(ChefHelpFriendsTableItemViewModel viewModel)
		{
			IngredientButtonClicked(viewModel);
		}

		private void OnHelpButtonClicked(ChefHelpFriendsTableItemViewModel viewModel)
		{
			HelpButtonClicked(viewModel);
		}

		private void OnDeclineButtonClicked(ChefHelpFriendsTableItemViewModel viewModel)
		{
			DeclineButtonClicked(viewModel);
		}

		private void OnRequestExpired(ChefHelpFriendsTableItemViewModel viewModel)
		{
			RequestExpired(viewModel);
		}
		
		private void OnHelpsAreaTimerExpired()
		{
			GiftingLimitationsTimerExpired();
		}
	}
}
