/*
 * A single row of the help-friends list. It shows a friend's name, avatar, requested ingredient
 * and a live expiry countdown, and turns the row's button clicks into calls on its observer.
 * SetData fills the row from a view model and can run again when the table reuses the view for
 * another request. The ingredient image node comes from a cache that all rows share, keyed by
 * request id. When help is unavailable, a mask button covers the help button; in the excluded
 * state it shows a tooltip that closes on a touch elsewhere or on a wheel event.
 */
using System;
using System.Collections.Generic;
using BB;
using BB.Assets;
using BB.Assets.Download;
using BB.Features;
using BB.Features.Chef.External.Bsn.HelpFriendsPopup.TableComponent.ViewModels;
using BB.Features.GiftCenter.Models;
using BB.Features.Resources.Remote;
using BB.Features.User.Avatar.Views;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.ModelView;
using BB.UI.ScrollBehavior;
using BB.Utils;
using ContentSystem;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.MVC;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using Size = Monosyne.Size;

namespace BB.Features.Chef.External.Bsn.HelpFriendsPopup.TableComponent
{
	internal class ChefHelpFriendsTableItemView : UiControl, IDataView<ChefHelpFriendsTableItemViewModel>, IScrollItem, IDisposable
	{
		/// <summary>
		/// These are the layers extracted from the root for IScrollItem; the disposable returned
		/// with them is released in OnDispose.
		/// </summary>
		public IReadOnlyList<GameComponent> Views => _layers;

		public Size ItemSize => Content.BoundingRect.Size();

		private readonly Countdown _countdown;
		private Dictionary<string, RemoteResourceNode<RemoteResourceContentView>> _ingredientsCache;

		private readonly AbstractTextRendererNode _userName;
		private readonly AbstractTextRendererNode _ingredientName;
		private readonly AbstractTextRendererNode _expirationTimer;
		private readonly ContainerNode _ingredientPlaceholder;
		private readonly ContainerNode _framePlaceholder;
		private readonly AbstractButtonNode _helpButton;
		private readonly AbstractButtonNode _helpDisabledButton;
		private readonly IControlComponentHolder _helpDisabledButtonStates;
		private readonly IControlComponentHolder _cantSendTooltipStates;

		private readonly IUserAvatarView _avatarView;
		private readonly IRemoteResourceLoader _loader;
		private readonly InputManager _inputManager;

		private RemoteResourceNode<RemoteResourceContentView> _ingredient;
		private IChefHelpFriendsTableItemViewObserver _observer;
		private ChefHelpFriendsTableItemViewModel _viewModel;

		private readonly IReadOnlyList<AbstractNode> _layers;
		private readonly IDisposable _layersDisposable;
		private readonly int _userNameWidth;

		public ChefHelpFriendsTableItemView(ContainerNode rootNode, IHierarchicContentManager contentManager, IUserAvatarViewFactory avatarViewFactory, IRemoteResourceLoader loader, InputManager inputManager) : base(rootNode, contentManager)
		{
			_loader = loader;
			_inputManager = inputManager;

			_userName = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("txt_name");
			// The name field's width is read once from the layout and then used as the fit width
			// for every name set later.
			_userNameWidth = _userName.TextRenderer.Size.Width;
			_ingredientName = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("ingr_name");
			_expirationTimer = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_expiration_timer");
			_helpButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("help_btn");
			AbstractButtonNode declineButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_decline");
			_helpDisabledButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_mask_tooltip");
			_helpDisabledButton.Clicked += OnHelpDisabledButtonClicked;
			_ingredientPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("ingr_plc");
			_cantSendTooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tooltip_help");
			_helpDisabledButtonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_mask_states");

			var ingredientButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_ingr");

			ingredientButton.Clicked += OnIngredientButtonClicked;
			_helpButton.Clicked += OnHelpButtonClicked;
			declineButton.Clicked += OnDeclineButtonClicked;

			_framePlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("frame_placeholder");
			Size avatarSize = _framePlaceholder.BoundingRect.Size();

			_avatarView = avatarViewFactory.Create(avatarSize);

			_framePlaceholder.AddChild(_avatarView);

			// Its Updated and Stopped events drive the timer text and the expiry notification.
			_countdown = new Countdown(rootNode.Game.FramePulse, 1000f, 1000f);
			_countdown.Updated += OnCountdownUpdated;
			_countdown.Stopped += OnCountdownStopped;

			_layersDisposable = _rootNode.ExtractLayersForScrollItem(out _layers);
		}

		public void SetData(ChefHelpFriendsTableItemViewModel model, int tag = 0)
		{
			_viewModel = model;

			// Only a request with no gifting state gets a live help button. Any other state
			// disables the button and shows the mask button over it, whose clicks go to
			// OnHelpDisabledButtonClicked.
			if (model.GiftingStateType == GiftingStateType.None)
			{
				_helpButton.ToState("up");
				_helpDisabledButtonStates.ToState("hide");
			}
			else
			{
				_helpButton.ToState("disabled");
				_helpDisabledButtonStates.ToState("show");
			}

			_userName.SetTextWithWidth(model.User.Profile.UserName, _userNameWidth);
			_ingredientName.SetText(model.Ingredient.IngredientName);

			_avatarView.ViewModel = model.UserAvatarViewModel;

			// The countdown restarts on every SetData, so a reused row counts down to the new
			// request's expiry.
			_countdown.Start(model.DateExpiration);

			SetIngredientImage(model.RequestId, model.Ingredient.IngredientImagePath);
		}

		public void SetObserver(IChefHelpFriendsTableItemViewObserver observer)
		{
			_observer = observer;
		}

		public ChefHelpFriendsTableItemView WithIngredientsCache(Dictionary<string, RemoteResourceNode<RemoteResourceContentView>> cache)
		{
			_ingredientsCache = cache;
			return this;
		}

		/// <summary>
		/// Ingredient nodes are not disposed here because the owner of the shared cache disposes
		/// them. The input subscription is removed in case a tooltip is still listening.
		/// </summary>
		protected override void OnDispose()
		{
			_framePlaceholder.RemoveChild(_avatarView, ComponentRemoveMode.RemoveAndJoinChildren);

			_countdown.Updated -= OnCountdownUpdated;
			_countdown.Stopped -= OnCountdownStopped;
			_countdown.Dispose();

			_inputManager.PropagatingEvent -= OnPropagatingEvent;

			_layersDisposable.Dispose();

			base.OnDispose();
		}

		private void OnCountdownUpdated(TimeSpan timeSpan)
		{
			SetTime(timeSpan);
		}

		/// <summary>
		/// Forces the timer text to zero, then passes the row's view model to the observer.
		/// </summary>
		private void OnCountdownStopped(TimeSpan timeSpan)
		{
			SetTime(TimeSpan.Zero);

			_observer.NotifyRequestExpired(_viewModel);
		}

		private void SetTime(TimeSpan time)
		{
			string textTime = TimeFormatter.ToMajorAndMinorDescriptionString(time);
			_expirationTimer.SetText(textTime);
		}

		/// <summary>
		/// Requires WithIngredientsCache to have been called first, since a null cache makes
		/// TryGetValue throw.
		/// </summary>
		private void SetIngredientImage(string requestId, string path)
		{
			// Detaches this row's previous image, if there is one, before looking up the image for
			// the new request.
			if (_ingredient != null)
			{
				_ingredientPlaceholder.RemoveChild(_ingredient);
			}

			// On a miss, a new node is created for the request and stored, so any later row
			// showing the same request reuses it instead of building another.
			if (!_ingredientsCache.TryGetValue(requestId, out _ingredient))
			{
				_ingredient = new RemoteResourceNode<RemoteResourceContentView>(_ingredientPlaceholder.Game, _loader, false)
				{
					BoundingRect = _ingredientPlaceholder.BoundingRect,
					Path = path
				};

				_ingredientsCache[requestId] = _ingredient;
			}

			// After reuse, a cached node can still sit under another row's placeholder, so it is
			// detached first to leave it with a single parent.
			if (_ingredient.HasParent())
			{
				_ingredient.RemoveFromParent();
			}

			_ingredientPlaceholder.AddChild(_ingredient);
		}

		private void OnIngredientButtonClicked()
		{
			_observer?.NotifyIngredientButtonClicked(_viewModel);
		}

		private void OnHelpButtonClicked()
		{
			_observer?.NotifyHelpButtonClicked(_viewModel);
		}

		private void OnDeclineButtonClicked()
		{
			_observer?.NotifyDeclineButtonClicked(_viewModel);
		}

		private async void OnHelpDisabledButtonClicked()
		{
			// Only the excluded state shows the can't-send tooltip; in the other non-None states a
			// click on the mask does nothing.
			if (_viewModel.GiftingStateType != GiftingStateType.Excluded)
			{
				return;
			}

			// The outside-touch listener is attached only while the show transition is awaited and
			// is removed once that transition returns.
			_inputManager.PropagatingEvent += OnPropagatingEvent;

			await _cantSendTooltipStates.ToStateAsync("show");

			_inputManager.PropagatingEvent -= OnPropagatingEvent;
		}

		private void OnPropagatingEvent(Event obj)
		{
			// Read as (a touch outside the mask button) or (any wheel event); either one hides the
			// tooltip and stops listening.
			if (obj is TouchEvent touchEvent && !_helpDisabledButton.IsInPoint(touchEvent.Touch.Location) || obj is WheelEvent)
			{
				_cantSendTooltipStates.ToState("empty");
				_inputManager.PropagatingEvent -= OnPropagatingEvent;
			}
		}
	}
}
