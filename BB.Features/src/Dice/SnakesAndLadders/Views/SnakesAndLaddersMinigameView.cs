/*
 * Hosts the snakes-and-ladders board inside a scroll area, along with the meeple, the
 * board-transition view, the dashboard and the scroll arrows. SetUpBoardScroll creates the scroll
 * area and must run before Board is assigned, since the Board setter, ScrollToTile, BlockControls
 * and UnblockControls all dereference it. Assigning a board also moves MeeplePlaceholder into that
 * board, so Meeple must be set after a board is present. The scroll area's Scroll events update
 * the arrow states, while arrow clicks scroll by a fraction of the content height. The board
 * transition runs the arrows, meeple, transition view and board states together.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Dice.Common.Sound;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.SnakesAndLadders.Data;
using BB.Features.Dice.SnakesAndLadders.Sounds;
using BB.Features.Dice.SnakesAndLadders.Views.Components;
using BB.Features.Infra.Coordinators;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Content;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using ContentSystem.Scenes;
using System;
using System.Threading;
using BB.Assets.Nodes;
using BB.Controllers;
using Monosyne.Components;

namespace BB.Features.Dice.SnakesAndLadders.Views
{
	internal class SnakesAndLaddersMinigameView : DiceMinigameViewBase, ISnakesAndLaddersMinigameView
	{
		private readonly IControlComponentHolder _boardTransitionStates;

		private readonly ScrollButtonsComponent _scrollButtonsComponent;

		private readonly ContainerNode _meepleTransitionPlaceholder;

		private readonly ContainerNode _boardPlaceholder;

		private ISnakesAndLaddersMeepleTransitionView _meepleTransition;

		private ProgressScrollAreaNode _boardScrollAreaNode;

		private ISnakesAndLaddersMeepleView _meeple;

		/// <summary>
		/// Comes from the UI config; when false, BlockControls leaves tap, wheel and arrow
		/// scrolling enabled.
		/// </summary>
		private bool _blockingAutoScroll;

		private ISnakesAndLaddersBoardView _board;

		public SnakesAndLaddersMinigameView(
			ContainerNode rootNode,
			IHierarchicContentManager contentManager,
			IMusicCoordinator musicCoordinator,
			Func<ContainerNode, ISnakesAndLaddersSoundPlayer> soundPlayerFactory,
			Func<AbstractNode, ISnakesAndLaddersDashboardComponent> dashboardComponentFactory)
			: base(rootNode, contentManager, musicCoordinator)
		{
			SoundPlayer = soundPlayerFactory(rootNode);
			Dashboard = dashboardComponentFactory(rootNode.FindById("dashboard"));
			_boardPlaceholder = rootNode.FindById<ContainerNode>("board_ph");
			// The next board's placeholder is exposed for callers; this class does not attach
			// anything to it.
			NextBoardPlaceholder = rootNode.FindById<ContainerNode>("board2_ph");
			_boardTransitionStates = rootNode.FindById<IControlComponentHolder>("transition_cont");
			_meepleTransitionPlaceholder = rootNode.FindById<ContainerNode>("meeple_transition_ph");
			_scrollButtonsComponent = new ScrollButtonsComponent(rootNode);
		}

		public override IDiceSoundPlayer SoundPlayer { get; }

		/// <summary>
		/// Stays null until a non-null Board is assigned, because it is the "meeple_ph" node inside
		/// the current board.
		/// </summary>
		public ContainerNode MeeplePlaceholder { get; private set; }

		public ContainerNode NextBoardPlaceholder { get; }

		public ISnakesAndLaddersDashboardComponent Dashboard { get; }

		public ISnakesAndLaddersMeepleTransitionView MeepleTransition
		{
			get => _meepleTransition;
			set
			{
				// The previous transition view is removed to the trash before the new one is
				// added, so only one transition view is attached at a time.
				if (_meepleTransition != null)
				{
					_meepleTransitionPlaceholder.RemoveChild(_meepleTransition, ComponentRemoveMode.PutInTrash);
				}

				_meepleTransition = value;
				_meepleTransitionPlaceholder.AddChild(value);
			}
		}

		public override IMeepleView Meeple
		{
			get => _meeple;
			set
			{
				// The cast throws InvalidCastException for any meeple that is not an
				// ISnakesAndLaddersMeepleView. The content is attached under the current board's
				// meeple placeholder, and the root node takes ownership.
				_meeple = (ISnakesAndLaddersMeepleView) value;

				MeeplePlaceholder.AddChild(_meeple.Content);
				RootNode.AddOwnership(_meeple);
			}
		}

		public override IBoardView Board
		{
			get => _board;
			set
			{
				if (_board != null)
				{
					// The old board is removed to the trash first, so assigning null just clears
					// the board.
					_boardScrollAreaNode.RemoveChild(_board, ComponentRemoveMode.PutInTrash);
				}

				if (value == null)
				{
					_board = null;
					return;
				}

				var board = (ISnakesAndLaddersBoardView) value;
				MeeplePlaceholder = board.Content.FindById<ContainerNode>("meeple_ph");

				_board = board;
				_boardScrollAreaNode.AddChild(board);
				// The scroll content is sized to the board's bounds, and vertical progress is
				// bound to the board's own "board_scroll" progress bar.
				_boardScrollAreaNode.ContentSize = board.Content.BoundingRect.Size();
				_boardScrollAreaNode.VProgressNode = board.BoardContent;
			}
		}

		public void SetUpBoardScroll(SnakesAndLaddersUiConfig config)
		{
			_blockingAutoScroll = config.BlockingAutoScroll;

			// The scroll area takes the size of the "board_ph" placeholder, which owns it and is
			// its parent.
			var size = _boardPlaceholder.BoundingRect.Size();

			_boardScrollAreaNode = new ProgressScrollAreaNode(_rootNode.Game, size)
			{
				BoundingRect = new Rectangle(size),
				ScrollBehaviour = new BounceableScrollBehavior(FramePulse)
				{
					Damping = config.BoardScrollDamping,
					Resistance = config.BoardScrollResistance,
				},
			};

			_boardPlaceholder.AddOwnership(_boardScrollAreaNode);
			_boardPlaceholder.AddChild(_boardScrollAreaNode);

			// Connects scroll progress to the arrow states; OnHid disconnects it.
			_boardScrollAreaNode.Scroll += _scrollButtonsComponent.ScrollFromOutside;

			_scrollButtonsComponent.SetUp(config.ButtonScrollModifier);
		}

		public void ScrollToTile(int tileIndex, bool immediately)
		{
			var firstTileYPosition = Board.GetFirstTile().Container.TransformModel.Position.Y;
			var lastTileYPosition = Board.GetLastTile().Container.TransformModel.Position.Y;
			var destinationTileYPosition = Board.GetTile(tileIndex).Container.TransformModel.Position.Y;
			// The destination's vertical distance from the first tile, as a share of the distance
			// from the first tile to the last. For example, if the first tile is at y 1000, the
			// last at y 0 and the destination at y 250, this gives 750/1000 = 0.75, rounded to two
			// decimals as 0.75, and progress becomes 0.25.
			var offset = Math.Abs(firstTileYPosition - destinationTileYPosition) /
				Math.Abs(firstTileYPosition - lastTileYPosition);

			var fixedVerticalOffset = (float) Math.Round(offset, 2);

			//НеОбходимо инвертировать процент, т.к. скролл по факту идет не сверху а от низу
			var progress = 1 - fixedVerticalOffset;

			if (immediately)
			{
				// An immediate scroll sets VProgress directly. Otherwise the progress is converted
				// to a content offset, with horizontal progress 0, and passed to ScrollTo.
				_boardScrollAreaNode.VProgress = progress;
				return;
			}

			var position = _boardScrollAreaNode.CalculateProgressToOffset(0, progress);
			_boardScrollAreaNode.ScrollTo(position);
		}

		public override void UnblockControls()
		{
			// The chained assignment sets all three flags to false. Passing the current progress
			// straight after restores "disable_up" or "disable_down" if the board sits at an edge.
			_scrollButtonsComponent.IsBlocked = _boardScrollAreaNode.TapDisabled = _boardScrollAreaNode.WheelDisabled = false;
			_scrollButtonsComponent.ScrollFromOutside(_boardScrollAreaNode.HProgress, _boardScrollAreaNode.VProgress);

			Dashboard.UnblockMapButton();

			base.UnblockControls();
		}

		public override void BlockControls()
		{
			// The map button and base controls are always blocked, but scrolling is blocked only
			// when the config asks for it.
			if (_blockingAutoScroll)
			{
				_scrollButtonsComponent.IsBlocked = _boardScrollAreaNode.TapDisabled = _boardScrollAreaNode.WheelDisabled = true;
			}

			Dashboard.BlockMapButton();

			base.BlockControls();
		}

		public Task StartTransitionActionAsync(CancellationToken token)
		{
			// All four actions run together on FramePulse. MeepleTransition and Meeple must
			// already be set, because both are dereferenced here.
			return new Parallel(
					_scrollButtonsComponent.GetStartTransitionAction(),
					_meeple.GetStartTransitionAction(),
					MeepleTransition.GetStartTransitionAction(),
					_boardTransitionStates.ChangeStateAndWait("transition_start"))
				.StartActionAsync(FramePulse, token);
		}

		public Task FinishTransitionAsync(CancellationToken token)
		{
			return new Parallel(
					_scrollButtonsComponent.GetFinishTransitionAction(),
					_meeple.GetFinishTransitionAction(),
					MeepleTransition.GetFinishTransitionAction(),
					_boardTransitionStates.ChangeStateAndWait("transition_end"))
				.StartActionAsync(FramePulse, token);
		}

		public void SetInitialTransitionState()
		{
			// Puts the board transition holder into "initial" without animating.
			_boardTransitionStates.ToState("initial");
		}

		protected override void OnShowed()
		{
			// The arrow handler is attached on show and detached on hide, so the arrows do nothing
			// while the view is hidden.
			_scrollButtonsComponent.ScrollRequested += ScrollByButtonRequested;

			base.OnShowed();
		}

		protected override void OnHid()
		{
			// SetUpBoardScroll may never have run, so the Scroll handler is removed only when the
			// scroll area exists.
			if (_boardScrollAreaNode != null)
			{
				_boardScrollAreaNode.Scroll -= _scrollButtonsComponent.ScrollFromOutside;
			}

			_scrollButtonsComponent.ScrollRequested -= ScrollByButtonRequested;

			base.OnHid();
		}

		private void ScrollByButtonRequested(float modifier)
		{
			var currentOffset = _boardScrollAreaNode.ContentOffset;
			// Moves the vertical offset by the content height times the signed modifier and keeps
			// X unchanged. With a height of 2000 and a modifier of 0.25, a down click adds 500 and
			// an up click subtracts 500.
			var position = new Vector2D(
				currentOffset.X,
				currentOffset.Y + _boardScrollAreaNode.ContentSize.Height * modifier);

			_boardScrollAreaNode.ScrollTo(position);
		}
	}
}
