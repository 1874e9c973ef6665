/*
 * Animates one card symbol node: it is placed in world space, then either flies to a target node
 * while playing a direction-specific "fly_" state and settles in "static", or plays an "out_"
 * state in place.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CommunalSymbol.RoundFeatureBar.Views
{
	internal class CommunalSymbolCardSymbolView : UiControl, ICommunalSymbolCardSymbolView
	{
		private readonly ControlNode _cardSymbolStates;
		/// <summary>
		/// Supplies the state-name suffix for each direction; the indexer throws on any direction
		/// not listed here.
		/// </summary>
		private readonly Dictionary<CommunalSymbolFlyDirection, string> _flyDirectionNameMap;

		public CommunalSymbolCardSymbolView(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
			_cardSymbolStates = rootNode.FindByIdAndVerify<ControlNode>("item_fly");

			_flyDirectionNameMap =
				new Dictionary<CommunalSymbolFlyDirection, string>
				{
					{ CommunalSymbolFlyDirection.Start, "start" },
					{ CommunalSymbolFlyDirection.Left, "left" },
					{ CommunalSymbolFlyDirection.Right, "right" },
					{ CommunalSymbolFlyDirection.Vertical, "vertical" }
				};
		}

		public void SetWorldPosition(Monosyne.Vector2D worldPosition)
		{
			_cardSymbolStates.TransformModel.WorldTransform.Position = worldPosition;
		}

		public async Task FlyToAsync(AbstractNode target, CommunalSymbolFlyDirection direction, CancellationToken token)
		{
			var stateName = "fly_" + _flyDirectionNameMap[direction];

			// The move lasts exactly as long as the state's animation, so the symbol arrives when
			// the fly state ends.
			var flyDuration = _cardSymbolStates.FindStateDuration(stateName);
			_cardSymbolStates.ToState(stateName);

			await ActionUtils
				.StartActionAsync(
					ActionHelpers.GetMoveAction(_cardSymbolStates, target, flyDuration),
					_cardSymbolStates.FramePulse,
					token);

			// After cancellation the "static" state is skipped, and the node stays wherever the
			// move stopped.
			if(!token.IsCancellationRequested)
				await _cardSymbolStates.ToStateAsync("static", token);
		}

		public Task FlyOutAsync(CommunalSymbolFlyDirection direction, CancellationToken token)
		{
			// Only switches state, with no movement; for example, Left plays "out_left".
			return _cardSymbolStates.ToStateAsync("out_" + _flyDirectionNameMap[direction], token);
		}
	}
}
