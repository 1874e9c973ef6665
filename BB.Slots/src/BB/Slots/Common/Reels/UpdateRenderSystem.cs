/*
 * Sorts each reel entity into one of three symbol renderers for drawing, rebuilding their lists on
 * every update pass. OnBeginUpdate empties the static, animation and long-animation lists, then
 * OnUpdate reads the entity's animation component and adds one draw entry to a list. Entities
 * without an animation action become static entries. Animated ones get an entry that carries
 * playback state and goes to the long or regular animation renderer, depending on its IsLong flag.
 * Both entry builders look the symbol up in the shared symbol model and center the position by
 * half the symbol size.
 */
using System;
using BB.Features.Reels.Render;
using BB.Features.Reels.Symbols;
using BB.Features.Reels.Systems;
using BB.Features.ReelsEngine;
using BB.Features.ReelsEngine.Components;
using BB.Features.ReelsEngine.Systems;
using Core;
using Monosyne;
using Monosyne.Entities;
using Index = Monosyne.Entities.Index;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Reels
{
	public class UpdateRenderSystem : RenderSystemBase
	{
		/// <summary>
		/// Resolved once in the constructor, so each OnUpdate call reads the animation component by
		/// index instead of by name.
		/// </summary>
		protected readonly Index ProcessAnimationIndex;

		private readonly ISymbolModel _symbolModel;
		private readonly Vector2D _symbolOffset;
		private readonly ISymbolRenderNode<StaticSymbolInfo> _staticRenderer;
		private readonly ISymbolRenderNode<AnimSymbolInfo> _animRenderer;
		private readonly ISymbolRenderNode<AnimSymbolInfo> _longAnimRenderer;

		public UpdateRenderSystem (Engine entitiesEngine, ISymbolModel symbolModel,
			ISymbolRenderNode<StaticSymbolInfo> staticRenderer,
			ISymbolRenderNode<AnimSymbolInfo> animRenderer, ISymbolRenderNode<AnimSymbolInfo> longAnimRenderer,
			InternalReelsConfig internalConfig, IReelsConfig reelsConfig)
			: base(entitiesEngine, internalConfig)
		{
			_symbolModel = symbolModel;

			_staticRenderer = staticRenderer;
			_animRenderer = animRenderer;
			_longAnimRenderer = longAnimRenderer;
			// With a symbol size of (200, 150), this gives an offset of (100, 75), so a drawable
			// at (0, 300) is drawn at (100, 375).
			_symbolOffset = new Vector2D(reelsConfig.SymbolSize.X * 0.5f, reelsConfig.SymbolSize.Y * 0.5f);

			ProcessAnimationIndex = entitiesEngine.GetComponentIndex (ComponentNames.ProcessAnimation);
		}

		protected override void OnBeginUpdate ()
		{
			// Lists are rebuilt from scratch every frame, so clearing must happen before OnUpdate
			// adds entries.
			_animRenderer.DrawableSymbols.Clear();
			_longAnimRenderer.DrawableSymbols.Clear();
			_staticRenderer.DrawableSymbols.Clear();
		}

		protected override void OnUpdate (Entity entity, int reel, int id, Vector2D position)
		{
			var entityAnim = entity.Get<EntityAnimationInfo>(ProcessAnimationIndex);

			// Entities with no animation action draw statically; animated ones go to the long or
			// the regular animation renderer.
			if (entityAnim.Action == null)
			{
				var info = GetSymbolInfo (_symbolModel, reel, id, position, false);
				_staticRenderer.DrawableSymbols.Add (info);
			}
			else
			{
				// Static entries are looked up with animated false and these with true, so the
				// model can return a different node for each case.
				var info = GetAnimSymbolInfo (_symbolModel, entityAnim, reel, id, position, true);
				// The long-animation renderer only receives entries whose IsLong flag is set;
				// every other animated entry goes to the regular renderer.
				if (info.IsLong)
				{
					_longAnimRenderer.DrawableSymbols.Add (info);
				}
				else
				{
					_animRenderer.DrawableSymbols.Add (info);
				}
			}
		}

		protected virtual StaticSymbolInfo GetSymbolInfo (ISymbolModel model, int reel, int drawId, Vector2D drawablePosition, bool animated)
		{
			SymbolDescription description;
			// drawId is passed as both symbol id and complex id so either kind of match finds the
			// symbol.
			var containerNode = _symbolModel.GetSymbolWithDescription (new SymbolLookupInfo (reel, drawId, drawId, animated), out description);
			var info = new StaticSymbolInfo
			{
				Symbol = containerNode,
				Id = drawId,
				Position = GetPosition (drawablePosition)
			};
			return info;
		}

		protected Vector2D GetPosition (Vector2D drawablePosition)
		{
			// Shifts by half the symbol size, turning a corner position into the symbol's center.
			return drawablePosition + _symbolOffset;
		}

		/// <summary>
		/// Unlike the static path, this path uses the looked-up description for row span and
		/// stacking, and copies the entity's action, time scale and last update time into the
		/// entry.
		/// </summary>
		protected virtual AnimSymbolInfo GetAnimSymbolInfo (ISymbolModel model, EntityAnimationInfo animInfo, int reel, int drawId, Vector2D drawablePosition, bool animated)
		{
			SymbolDescription description;
			var containerNode = _symbolModel.GetSymbolWithDescription (new SymbolLookupInfo (reel, drawId, drawId, animated), out description);
			var info = new AnimSymbolInfo
			{
				SymbolRowSpan = description.RowSpan,
				Symbol = containerNode,
				Id = drawId,
				Position = GetPosition (drawablePosition),
				Action = animInfo.Action,
				TimeScale = animInfo.TimeScale,
				UpdateTime = animInfo.LastUpdateTime,
				IsStacked = description.IsStacked
			};
			return info;
		}
	}
}
