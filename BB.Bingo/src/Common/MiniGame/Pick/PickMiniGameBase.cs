/*
 * Base for pick mini-games. Once the view is shown it asks the subclass for a multi-item pick
 * manager and routes that manager's pick and finish events to abstract handlers. Playing is just
 * waiting for the manager's picks, and the handlers are detached when hiding starts.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Managers.Picks;
using BB.Bingo.Common.Managers.Picks.MultiPick;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame;
using BB.Controllers;

namespace BB.Bingo.Common.MiniGame.Pick
{
	internal abstract class PickMiniGameBase<TView, TModel> : BingoMiniGameBase<TView, TModel> where TView : IPickMiniGameView
	{
		#region protected properties 

		protected IMultiItemsPickManager PicksItemsManager { get; private set; }

		#endregion

		protected PickMiniGameBase(TModel model,
			TView view,
			Func<IPromosManager> roundPromosManagerCreateFunc,
			IMiniGamePromoViewFactory promoTimerViewFactory,
			ControllerBase controller)
			: base(model, view, roundPromosManagerCreateFunc, promoTimerViewFactory, controller)
		{
		}

		public override async Task OnShowedAsync(CancellationToken token)
		{
			await base.OnShowedAsync(token);
			// The manager is created here and not in the constructor, so OnShowedAsync must run
			// before PlayGameAsync or OnHidingAsync, or PicksItemsManager is null.
			PicksItemsManager = CreatePickItemsManager();
			PicksItemsManager.PickedAsync.Fired += OnPickedAsync;
			PicksItemsManager.Finished.Fired += OnFinishedAsync;
		}

		public override Task OnHidingAsync(CancellationToken token)
		{
			PicksItemsManager.PickedAsync.Fired -= OnPickedAsync;
			PicksItemsManager.Finished.Fired -= OnFinishedAsync;
			return base.OnHidingAsync(token);
		}

		/// <summary>
		/// Replaces the base method entirely, so pick games never link the play token into the
		/// end-game source.
		/// </summary>
		public override Task PlayGameAsync(CancellationToken token) => PicksItemsManager.WaitPicksAsync(token);

		#region protected methods

		protected abstract IMultiItemsPickManager CreatePickItemsManager();

		protected abstract Task OnPickedAsync(ItemSelection item);

		protected abstract Task OnFinishedAsync(PicksResult result);

		#endregion
	}
}
