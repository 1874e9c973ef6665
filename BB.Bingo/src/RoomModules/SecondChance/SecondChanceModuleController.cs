/*
 * Drives the second-chance feature inside a bingo room. When the room basis is activated, it
 * creates a pre-round badge controller in the matching layout placeholder. Each time a user round
 * starts, it queues a task in the end-round flow. If a purchase is available when that task runs,
 * a spinner overlay stays up while the featured triggering system runs the second-chance trigger.
 * The round-start subscription lasts from OnStart to OnStop.
 */
using System;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.FlowBuilders;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Base.Views;
using BB.Bingo.RoomModules.SecondChance.Common;
using BB.Bingo.RoomModules.SecondChance.PreRoundBadge;
using BB.Commands;
using BB.Controllers;
using BB.Features.FeaturedSystem.Triggering;
using Ioc;
using BB.Logging;
using Monosyne.Scene.V3;
using XLog;

namespace BB.Bingo.RoomModules.SecondChance
{
	internal class SecondChanceModuleController : ModuleControllerBase
	{
		public SecondChanceModuleController(ISecondChanceInfoProvider secondChanceInfoProvider, IBffModuleInfoProvider bffModuleInfoProvider, ICreateControllerCommand createControllerCommand, IBingoRoomLayoutView bingoRoomLayoutView, BingoEventAggregator bingoEventAggregator, IBingoRoomFlowBuilder bingoRoomFlowBuilder, IFeaturedTriggeringSystem featuredTriggeringSystem, IOverlayFactory overlayFactory)
		{
			this._secondChanceInfoProvider = secondChanceInfoProvider;
			this._bffModuleInfoProvider = bffModuleInfoProvider;
			this._createControllerCommand = createControllerCommand;
			this._bingoRoomLayoutView = bingoRoomLayoutView;
			this._bingoEventAggregator = bingoEventAggregator;
			this._bingoRoomFlowBuilder = bingoRoomFlowBuilder;
			this._featuredTriggeringSystem = featuredTriggeringSystem;
			this._overlayFactory = overlayFactory;
		}

		public override bool HasFastInitialization
		{
			get
			{
				return true;
			}
		}

		protected override void OnInitialize()
		{
		}

		protected override void OnStart()
		{
			this._bingoEventAggregator.Room.UserRoundStarting.Subscribe(new System.Action(this.OnUserRoundStarting));
		}

		/// <summary>
		/// A fresh delegate for the same method and instance compares equal to the one subscribed
		/// in OnStart, so this matches the original subscription.
		/// </summary>
		protected override void OnStop()
		{
			this._bingoEventAggregator.Room.UserRoundStarting.Unsubscribe(new System.Action(this.OnUserRoundStarting));
		}

		protected override void OnDispose()
		{
		}

		/// <summary>
		/// Only RoomBasisWasActivated is consumed here and reported as handled. Every other event
		/// goes to the base handler.
		/// </summary>
		protected override bool HandleEvent(BB.Controllers.IEvent e)
		{
			bool flag = e is RoomBasisWasActivated;
			bool result;
			if (flag)
			{
				this.ActivatePreRoundBadge();
				result = true;
			}
			else
			{
				result = base.HandleEvent(e);
			}
			return result;
		}

		private void OnUserRoundStarting()
		{
			// The flow context and cancellation token are ignored. The task is registered at
			// CheckSecondChance priority among the end-round steps.
			this._bingoRoomFlowBuilder.EndRoundFlowBuilder.WithTask((BingoRoomFlowContext c, global::System.Threading.CancellationToken t) => this.CheckSecondChanceAsync(), EndRoundFlowStepPriority.CheckSecondChance, null);
		}

		private void ActivatePreRoundBadge()
		{
			// When the BFF module is active, the badge goes into the purchase bundles view's
			// placeholder. Otherwise it goes into the purchase cards view's placeholder.
			ContainerNode badgePlaceholder = this._bffModuleInfoProvider.IsActive ? this._bingoRoomLayoutView.GetPurchaseBundlesView().SecondChanceBadgePlaceholder : this._bingoRoomLayoutView.GetView<BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Base.Views.IPurchaseCardsView>().SecondChanceBadgePlaceholder;
			// The badge controller is created as a child of this controller and shares its view
			// context.
			this._createControllerCommand.CreateAndAddController<SecondChanceBadgeController>(this, null, base.ViewContext, badgePlaceholder, null);
		}

		private async Task CheckSecondChanceAsync()
		{
			// When no purchase is available, the task completes at once, with no overlay and no
			// trigger.
			bool isPurchaseAvailable = this._secondChanceInfoProvider.Model.IsPurchaseAvailable;
			if (isPurchaseAvailable)
			{
				// The using block disposes the overlay handle when the trigger await ends, whether
				// normally or by exception. The spinner therefore covers exactly the triggering.
				using (this._overlayFactory.Show(base.ViewContext, BB.Controllers.OverlaySettings.SpinnerOverlay))
				{
					SecondChanceModuleController.Log.Info("SecondChance triggering started.", null);
					await this._featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.SecondChance, this);
					SecondChanceModuleController.Log.Info("SecondChance triggering finished.", null);
				}
			}
		}

		private static readonly Logger Log = LogManager.Default.GetLogger("SecondChanceModuleController", LogCategory.Bingo, null);

		private readonly ISecondChanceInfoProvider _secondChanceInfoProvider;

		private readonly IBffModuleInfoProvider _bffModuleInfoProvider;

		private readonly ICreateControllerCommand _createControllerCommand;

		private readonly IBingoRoomLayoutView _bingoRoomLayoutView;

		private readonly BingoEventAggregator _bingoEventAggregator;

		private readonly IBingoRoomFlowBuilder _bingoRoomFlowBuilder;

		private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;

		private readonly IOverlayFactory _overlayFactory;
	}
}
