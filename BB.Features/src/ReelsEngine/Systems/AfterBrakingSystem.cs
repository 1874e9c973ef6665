/*
 * Finalises entities that have finished braking. Each one snaps to its final position, takes the
 * icon the enumerator gives for its final enumeration index and is stored in the entity cache at
 * its reel and position in the reel. Per-stop components are then removed. ProcessStop raises
 * EntityStoped, plus ReelStoped once LineCount entities on a reel have stopped.
 */
using System;
using BB.Features.ReelsEngine.Components;
using Monosyne;
using Monosyne.Entities;
using Index = Monosyne.Entities.Index;
using Monosyne.Utils;

namespace BB.Features.ReelsEngine.Systems
{
	public class AfterBrakingSystem : AbstractSystem, IEntityCacheProvider
	{
		private readonly Index _afterBrakingIndex;
		private readonly Index _finalPositionIndex;
		private readonly Index _reelIndex;
		private readonly Index _positionIndex;
		private readonly Index _positionInReelIndex;
		private readonly Index _finalEnumerationIndex;
		private readonly Index _enumerationIndex;
		private readonly Index _drawableIndex;
		private readonly IArrayHolder<Entity> _symbols;
		private readonly InternalReelsConfig _config;
		private readonly IIconEnumerator _enumerator;
		private readonly IEntityCache _entityCache;
		/// <summary>
		/// Per-reel count of stopped entities, reset on reaching LineCount.
		/// </summary>
		private readonly int[] _stopedLineCounts;

		public event Action<int> ReelStoped;
		
		public event Action<Entity> EntityStoped;

		public AfterBrakingSystem(Engine engine, InternalReelsConfig config, IIconEnumerator enumerator, IEntityCache entityCache) : base(engine)
		{
			_config = config;
			_enumerator = enumerator;
			_entityCache = entityCache;
			_stopedLineCounts = new int[config.ReelCount];
			
			_afterBrakingIndex = engine.GetComponentIndex(ComponentNames.AfterBraking);
			_finalPositionIndex = engine.GetComponentIndex(ComponentNames.FinalPosition);
			_reelIndex = engine.GetComponentIndex(ComponentNames.ReelIndex);
			_positionIndex = engine.GetComponentIndex(ComponentNames.Position);
			_positionInReelIndex = engine.GetComponentIndex(ComponentNames.PositionInReel);
			_finalEnumerationIndex = engine.GetComponentIndex(ComponentNames.FinalEnumerationIndex);
			_enumerationIndex = engine.GetComponentIndex(ComponentNames.EnumerationIndex);
			_drawableIndex = engine.GetComponentIndex(ComponentNames.DrawableIndex);
			
			Filter symbolsFilter = engine.GetFilterByIndex(_afterBrakingIndex,
				_finalPositionIndex, _reelIndex, _positionIndex);
			_symbols = engine.GetEntities(symbolsFilter);
		}

		public IEntityCache EntityCache => _entityCache;

		public override void Update(GameTime time)
		{
			foreach (Entity entity in _symbols.Array)
			{
				entity.RemoveComponent(ComponentNames.BrakingInterpolate);
				entity.RemoveComponent(ComponentNames.Velocity);
				entity.RemoveComponent(ComponentNames.RelocatedFlag);
				entity.Set(_positionIndex, entity.Get<Vector2D>(_finalPositionIndex));

				int reel = entity.Get<int>(_reelIndex);
				// PositionInReel is not part of the filter, so entities reaching this point must
				// carry it as well.
				int positonInReel = entity.Get<int>(_positionInReelIndex);

				uint enumerationIndex = entity.Get<uint>(_finalEnumerationIndex);
				// GetNext returns the result grid id if SetMappedWinIndex mapped this index, then
				// the top extension id, and otherwise the spun strip's id.
				int iconId = _enumerator.GetNext(reel, enumerationIndex);

				entity.Set(_enumerationIndex, enumerationIndex);
				entity.Set(_drawableIndex, iconId);
				
				// The entity is cached before the events fire, so handlers find it in the cache.
				_entityCache[reel, positonInReel] = entity;
				entity.AddComponent(ComponentNames.Cached, new EntityCachePosition(reel, positonInReel));
				
				// AfterBraking and FinalPosition belong to symbolsFilter, so once they are removed
				// the entity no longer matches it.
				entity.RemoveComponent(ComponentNames.FinalPosition);
				entity.RemoveComponent(ComponentNames.PositionInReel);
				entity.RemoveComponent(ComponentNames.AfterBraking);
				entity.RemoveComponent(ComponentNames.CalculationReadyFlag);
				entity.RemoveComponent(ComponentNames.FinalEnumerationIndex);

				ProcessStop(entity, reel);
			}
		}

		/// <summary>
		/// Raises EntityStoped for each entity; ReelStoped fires when a reel's count reaches
		/// LineCount, after which counting restarts at zero.
		/// </summary>
		protected void ProcessStop(Entity entity, int reel)
		{
			EntityStoped?.Invoke(entity);

			if (++_stopedLineCounts[reel] >= _config.LineCount)
			{
				_stopedLineCounts[reel] = 0;
				ReelStoped?.Invoke(reel);
			}
		}
	}
}
