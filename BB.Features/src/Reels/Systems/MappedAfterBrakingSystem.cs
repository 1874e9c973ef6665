/*
 * Finishes braking for each symbol entity carrying after-braking, final-position, reel and
 * position components. It snaps the entity to its final position, asks the enumerator for the
 * drawable at its final enumeration index, and then strips the braking components before base stop
 * handling. Entities whose drawable has a known size get a SymbolSize component; the rest are
 * registered in the entity cache by reel and line.
 */
using BB.Features.Reels.Symbols;
using BB.Features.ReelsEngine;
using BB.Features.ReelsEngine.Components;
using BB.Features.ReelsEngine.Systems;
using Monosyne;
using Monosyne.Entities;
using Monosyne.Utils;

namespace BB.Features.Reels.Systems
{
	public class MappedAfterBrakingSystem : AfterBrakingSystem
	{
		private readonly Index _finalPositionIndex;
		private readonly Index _reelIndex;
		private readonly Index _positionIndex;
		private readonly Index _positionInReelIndex;
		private readonly Index _finalEnumerationIndex;
		private readonly Index _enumerationIndex;
		private readonly Index _drawableIndex;
		private readonly Index _lineIndex;

		private readonly IArrayHolder<Entity> _symbols;

		private readonly ISymbolEnumerator _enumerator;

		public MappedAfterBrakingSystem(Engine engine, InternalReelsConfig config,
			ISymbolEnumerator enumerator, IEntityCache entityCache) : base(engine, config, enumerator, entityCache)
		{
			_enumerator = enumerator;

			var afterBrakingIndex = engine.GetComponentIndex(ComponentNames.AfterBraking);
			_finalPositionIndex = engine.GetComponentIndex(ComponentNames.FinalPosition);
			_reelIndex = engine.GetComponentIndex(ComponentNames.ReelIndex);
			_lineIndex = engine.GetComponentIndex(ComponentNames.LineIndex);
			_positionIndex = engine.GetComponentIndex(ComponentNames.Position);
			_positionInReelIndex = engine.GetComponentIndex(ComponentNames.PositionInReel);
			_finalEnumerationIndex = engine.GetComponentIndex(ComponentNames.FinalEnumerationIndex);
			_enumerationIndex = engine.GetComponentIndex(ComponentNames.EnumerationIndex);
			_drawableIndex = engine.GetComponentIndex(ComponentNames.DrawableIndex);

			var filter = engine.GetFilterByIndex(afterBrakingIndex, _finalPositionIndex, _reelIndex, _positionIndex);

			_symbols = engine.GetEntities(filter);
		}

		/// <summary>
		/// The GetNext call records this index as the reel's last request, which the enumerator's
		/// later mapping and correction steps read.
		/// </summary>
		public override void Update(GameTime time)
		{
			foreach (var entity in _symbols.Array)
			{
				entity.RemoveComponent(ComponentNames.BrakingInterpolate);
				entity.RemoveComponent(ComponentNames.Velocity);
				entity.RemoveComponent(ComponentNames.RelocatedFlag);
				entity.Set(_positionIndex, entity.Get<Vector2D>(_finalPositionIndex));

				var reelIndex = entity.Get<int>(_reelIndex);
				var positionInReel = entity.Get<int>(_positionInReelIndex);
				// The landing slot in the reel becomes the entity's line.
				entity.Set(_lineIndex, positionInReel);

				var enumerationIndex = entity.Get<uint>(_finalEnumerationIndex);
				var drawIndex = _enumerator.GetNext(reelIndex, enumerationIndex);

				entity.Set(_enumerationIndex, enumerationIndex);
				entity.Set(_drawableIndex, drawIndex);

				// A sized drawable is the anchor of a complex symbol, and only entities without
				// one are stored in the cache at their reel and line.
				if (_enumerator.TryGetSize(drawIndex, out var size))
				{
					entity.AddComponent("SymbolSize", size);
				}
				else
				{
					EntityCache[reelIndex, positionInReel] = entity;
				}

				// Removed after they are read above, which takes the entity out of this system's
				// filter.
				entity.RemoveComponent(ComponentNames.FinalPosition);
				entity.RemoveComponent(ComponentNames.PositionInReel);
				entity.RemoveComponent(ComponentNames.AfterBraking);
				entity.RemoveComponent(ComponentNames.CalculationReadyFlag);
				entity.RemoveComponent(ComponentNames.FinalEnumerationIndex);

				ProcessStop(entity, reelIndex);
			}
		}
	}
}
