/*
 * Drives the pre-round Story Trail widget on the canvas and a mode indicator placed in the
 * purchase bundles view's first over-card-selection placeholder. Mode bounds come from the BFF
 * module info at initialization. On start both views are created in parallel, and the mode-switch
 * subscription is made only if both exist and the controller is still alive. Stop removes both
 * views and unsubscribes, and each mode switch animates the indicator forward or back relative to
 * the last known index.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.StoryTrail.Common;
using BB.Bingo.RoomModules.StoryTrail.PreRound.Views;
using BB.Controllers;
using Core;
using Monosyne;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;

namespace BB.Bingo.RoomModules.StoryTrail.PreRound
{
	internal class StoryTrailPreRoundProgressWidgetController : ControllerBase
	{
		private readonly IStoryTrailViewsFactory _viewsFactory;
		private readonly BingoEventAggregator _eventAggregator;
		private readonly IBingoRoomLayoutView _bingoRoomLayout;
		private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
		private IStoryTrailPreRoundProgressWidgetView _widget;
		private IStoryTrailBffOverCardSelectionView _bffOverCardSelectionView;
		private int _currentModeIndex;
		private int _maxModeIndex;

		public override bool HasFastInitialization => true;
		/// <summary>
		/// Requires both views. OnStart subscribes and OnStop cleans up only when both are present.
		/// </summary>
		private bool IsWidgetActive => _widget != null && _bffOverCardSelectionView != null;

		public StoryTrailPreRoundProgressWidgetController(IStoryTrailViewsFactory viewsFactory, BingoEventAggregator eventAggregator, 
			IBingoRoomLayoutView bingoRoomLayout, IBffModuleInfoProvider bffModuleInfoProvider)
		{
			_viewsFactory = viewsFactory;
			_eventAggregator = eventAggregator;
			_bingoRoomLayout = bingoRoomLayout;
			_bffModuleInfoProvider = bffModuleInfoProvider;
		}

		protected override void OnInitialize()
		{
			// Read before start because AddBffOverCardSelectionViewAsync needs the maximum index,
			// and mode switches are compared against the current one.
			_maxModeIndex = _bffModuleInfoProvider.GetMaxModeIndex();
			_currentModeIndex = _bffModuleInfoProvider.GetCurrentModeIndex();
		}

		protected override async void OnStart()
		{
			await Task.WhenAll(ShowWidgetAsync(), AddBffOverCardSelectionViewAsync());
			if (IsControllerDead || !IsWidgetActive)
			{
				return;
			}
			_eventAggregator.Room.PurchaseBundlesModeSwitched.Subscribe(OnPurchaseBundlesModeSwitched);
		}

		protected override void OnStop()
		{
			if (IsWidgetActive)
			{
				HideWidget();
				RemoveBffOverCardSelectionView();
				_eventAggregator.Room.PurchaseBundlesModeSwitched.Unsubscribe(OnPurchaseBundlesModeSwitched);
			}
		}

		protected override void OnDispose()
		{
		}

		/// <summary>
		/// Toggles between expanded and collapsed using the widget's own Collapsed flag.
		/// </summary>
		private async void OnWidgetClicked()
		{
			if (_widget.Collapsed)
			{
				await _widget.UncollapseAsync();
			}
			else
			{
				await _widget.CollapseAsync();
			}
		}

		private async Task AddBffOverCardSelectionViewAsync()
		{
			OperationResult<IStoryTrailBffOverCardSelectionView> result =
				await _viewsFactory.CreateBffOverCardSelectionViewAsync(_maxModeIndex, StopToken);

			if (result.IsCancelled)
			{
				return;
			}

			// Assigned before the liveness check so that a controller stopped during loading
			// disposes the new view instead of placing it.
			_bffOverCardSelectionView = result.Result;

			if (IsControllerDead)
			{
				_bffOverCardSelectionView.Dispose();
				return;
			}

			// The indicator always goes into placeholder 0 of the purchase bundles view.
			_bingoRoomLayout.GetPurchaseBundlesView().GetOverCardSelectionRackPlaceholder(0).AddChild(_bffOverCardSelectionView);
		}

		private async Task ShowWidgetAsync()
		{
			OperationResult<IStoryTrailPreRoundProgressWidgetView> result =
				await _viewsFactory.CreatePreRoundProgressWidgetViewAsync(StopToken);

			if (result.IsCancelled)
			{
				return;
			}

			_widget = result.Result;

			if (IsControllerDead)
			{
				_widget.Dispose();
				return;
			}

			// The click handler is attached only after the liveness check, and HideWidget detaches
			// it before removing the widget from the canvas.
			_widget.Clicked += OnWidgetClicked;
			Canvas.AddChild(_widget);
		}

		private void HideWidget()
		{
			_widget.Clicked -= OnWidgetClicked;
			Canvas.RemoveChild(_widget);

			_widget = null;
		}

		private void RemoveBffOverCardSelectionView()
		{
			_bffOverCardSelectionView.RemoveFromParent();

			_bffOverCardSelectionView = null;
		}

		/// <summary>
		/// A lower index plays the backward animation, while an equal or higher index plays the
		/// forward one. For example, current 2 switched to 1 calls ShowPreviousFlyItem(1), and 1
		/// becomes the current index.
		/// </summary>
		private void OnPurchaseBundlesModeSwitched(int modeIndex)
		{
			if (_currentModeIndex > modeIndex)
			{
				_bffOverCardSelectionView.ShowPreviousFlyItem(modeIndex);
			}
			else
			{
				_bffOverCardSelectionView.ShowNextFlyItem(modeIndex);
			}

			_currentModeIndex = modeIndex;
		}
	}
}
