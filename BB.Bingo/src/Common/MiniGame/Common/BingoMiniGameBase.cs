/*
 * Base lifecycle for a bingo mini-game that pairs a view with a model, shows the view through a
 * view context and ends play through one cancellation source. The constructor creates a promos
 * manager and subscribes to its promo-end event, and Dispose undoes both and disposes the view.
 * LoadingAsync attaches the longest round promo's timer badge before showing. OnShowAsync starts
 * showing and completes when the view reports it is shown, and OnHideAsync closes the view and
 * returns that same show task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame;
using BB.Bingo.RoomModules.RoundEvents.Promo.Common;
using BB.Controllers;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using Core.Utils;
using Monosyne;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.Common.MiniGame.Common
{
	internal abstract class BingoMiniGameBase<TView, TModel> : IBingoMiniGame where TView : IBingoMiniGameView
	{
		protected readonly IPromosManager PromosManager;

		private readonly IMiniGamePromoViewFactory _promoTimerViewFactory;

		/// <summary>
		/// PlayGameAsync replaces this with a linked source, and IsGameDead, StopToken and StopGame
		/// read whichever instance is current.
		/// </summary>
		private CancellationTokenSource _endGameTokenSource;

		/// <summary>
		/// Set by OnShowAsync and returned by OnHideAsync, so hiding can await the task that
		/// showing started.
		/// </summary>
		private Task _gameTask;

		#region constructors

		protected BingoMiniGameBase(TModel model,
			TView view,
			Func<IPromosManager> roundPromosManagerCreateFunc,
			IMiniGamePromoViewFactory promoTimerViewFactory,
			ControllerBase controller)
		{
			MiniGameView = view;
			MiniGameModel = model;
			Controller = controller;
			_promoTimerViewFactory = promoTimerViewFactory;
			PromosManager = roundPromosManagerCreateFunc.Invoke();
			PromosManager.PromoEnded += OnMiniGamePromoEnded;
			_endGameTokenSource = new CancellationTokenSource();
		}

		#endregion

		#region protected properties

		protected TView MiniGameView { get; }
		protected TModel MiniGameModel { get; }
		protected ControllerBase Controller { get; }
		protected bool IsGameAlive => !IsGameDead;
		protected bool IsGameDead => _endGameTokenSource.Token.IsCancellationRequested;
		protected CancellationToken StopToken => _endGameTokenSource.Token;

		#endregion

		#region public properties

		public abstract RoundMiniGamePriority Priority { get; }

		#endregion

		#region public methods

		#region LifeCycle

		public virtual Task OnShowAsync(IViewContext viewContext, IShowingBehavior showingBehavior, CancellationToken token)
		{
			// The listener is attached before ShowAsync starts, so a MiniGameShowed raised while
			// showing is not missed.
			var awaitShowedTask = TaskUtils.FromEvent(
				a => MiniGameView.MiniGameShowed += a,
				a => MiniGameView.MiniGameShowed -= a,
				token);
			_gameTask = viewContext.ShowAsync(MiniGameView, token, showingBehavior);
			return awaitShowedTask;
		}

		public virtual Task OnHideAsync()
		{
			MiniGameView.DoClose(Unit.Nothing);
			return _gameTask;
		}

		#endregion

		public virtual Task PlayGameAsync(CancellationToken token)
		{
			if (IsGameAlive)
			{
				// Linking in the previous token keeps an earlier StopGame in effect. If the game
				// is already dead, the old cancelled source is kept unchanged.
				_endGameTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token, _endGameTokenSource.Token);
			}
			return TaskUtils.CompletedTask;
		}

		public virtual Task OnShowingAsync(CancellationToken token) => TaskUtils.CompletedTask;

		public virtual Task OnShowedAsync(CancellationToken token) => TaskUtils.CompletedTask;

		public virtual Task OnHidingAsync(CancellationToken token) => TaskUtils.CompletedTask;

		public virtual Task OnHidAsync(CancellationToken token) => TaskUtils.CompletedTask;

		public virtual Task LoadingAsync(IViewContext viewContext, CancellationToken token) => ShowPromoTimerAsync(token);

		public virtual void Dispose()
		{
			PromosManager.PromoEnded -= OnMiniGamePromoEnded;
			PromosManager.Dispose();
			MiniGameView.Dispose();
		}

		#endregion

		#region protected methods 

		/// <summary>
		/// After PlayGameAsync this cancels the linked source, which does not cancel the caller's
		/// own token.
		/// </summary>
		protected void StopGame() => _endGameTokenSource.Cancel();

		#endregion

		#region virtual methods

		/// <summary>
		/// Hook for subclasses; the base does nothing when a promo ends.
		/// </summary>
		protected virtual void OnMiniGamePromoEnded(IPromo promo) { }

		#endregion

		#region private methods

		private async Task ShowPromoTimerAsync(CancellationToken token)
		{
			ContainerNode timerHolder;
			// If there is no timed promo, no holder in the view, or the badge creation did not
			// complete, the view gets no timer badge and no error is raised.
			if (PromosManager.TryGetLongestRoundPromoWithTimer(out IPromo promo))
			{
				if (MiniGameView.TryGetPromoTimerViewHolder(out timerHolder))
				{
					var createResult = await _promoTimerViewFactory.CreateAsync(promo.BadgeAssetName, token);
					if (createResult.IsCompleted)
					{
						IContentPromoBadgeView view = createResult.Result;
						timerHolder.AddWithScaling(view.Content, StretchMode.Uniform);
						// The holder takes ownership of the badge view, and the promos manager is
						// given the same view.
						timerHolder.AddOwnership(view);
						PromosManager.SetLongestPromoTimerView(view);
					}
				}
			}
		}

		#endregion
	}
}
