/*
 * Extends the common board view with a scrollable content bar, a finish animation and teleport
 * views. The constructor looks up its nodes by id. Teleports are added under a placeholder, drawn
 * above the rewards placement node, and kept in a list so a teleport can be found by its source
 * and destination tiles. The minigame view uses BoardContent as the vertical progress node of its
 * scroll area.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.SnakesAndLadders.Views.Teleports;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using ContentSystem.Scenes;

namespace BB.Features.Dice.SnakesAndLadders.Views
{
	internal class SnakesAndLaddersBoardView : BoardView, ISnakesAndLaddersBoardView
	{
		private readonly IControlComponentHolder _finishBoardStates;

		private readonly ContainerNode _teleportsPlaceholder;

		private readonly AbstractNode _rewardsPlacementPlaceholder;

		private readonly List<ITeleportView> _teleportViews = new List<ITeleportView>();

		private ITeleportMapView _teleportMap;

		public SnakesAndLaddersBoardView(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
			BoardContent = rootNode.FindById<ProgressBarNode>("board_scroll");
			_finishBoardStates = rootNode.FindById<IControlComponentHolder>("finish_anim_cont");
			_teleportsPlaceholder = rootNode.FindById<ContainerNode>("teleport_ph");
			_rewardsPlacementPlaceholder = rootNode.FindById<AbstractNode>("rewards_placement");
		}

		public ITeleportMapView TeleportMap
		{
			get => _teleportMap;
			set
			{
				_teleportMap = value;
				// Each assignment adds the new map under the teleport placeholder.
				_teleportsPlaceholder.AddChild(value);
			}
		}

		/// <summary>
		/// Exposes the backing list read-only, in the order the views were added.
		/// </summary>
		public IReadOnlyList<ITeleportView> Teleports => _teleportViews;

		public ProgressBarNode BoardContent { get; }

		/// <summary>
		/// Returns the first view whose source and destination both match, or null when no teleport
		/// joins those two tiles.
		/// </summary>
		public ITeleportView GetTeleportView(int sourceTileIndex, int destinationTileIndex)
		{
			return _teleportViews.FirstOrDefault(v => v.SourceTileIndex == sourceTileIndex &&
				v.DestinationTileIndex == destinationTileIndex);
		}

		public void AddTeleportView(ITeleportView view)
		{
			// Draw order is one above the rewards placement node, so teleports render over it; if
			// rewards placement has draw order 5, each teleport gets 6.
			_teleportsPlaceholder.AddChildWithDrawOrder(
				view,
				_rewardsPlacementPlaceholder.DrawOrder + 1);

			_teleportViews.Add(view);
		}

		public override Task PlayCompleteAnimationAsync()
		{
			// The returned task finishes when the finish holder's switch to "show_anim" finishes.
			return _finishBoardStates.ToStateAsync("show_anim");
		}
	}
}
