/*
 * Ramps reel entities' velocity up by interpolation and reports when each entity, and each whole
 * reel, has finished. StartReel and StartEntity give entities a fresh ramp from zero with the
 * reel's start easing. AccelerateReel ramps moving entities from their current velocity to a new
 * one. Update advances every ramp and, once a ramp is done, removes it and counts the entity
 * toward its reel.
 */
using System;
using BB.Features.ReelsEngine.Components;
using Monosyne;
using Monosyne.Entities;
using Index = Monosyne.Entities.Index;
using Monosyne.Utils;

namespace BB.Features.ReelsEngine.Systems
{
	public class AcceleratingSystem : AbstractSystem
	{
		private readonly Index _velocityIndex;
		private readonly Index _velocityInterpolationIndex;
		private readonly Index _reelIndex;
		private readonly Index _lineIndex;
		private readonly Filter _acceleratableFilter;

		private readonly Filter _stopedFilter;
		private readonly Filter _movedFilter;
		
		private readonly IArrayHolder<Entity> _acceleratables;
		private readonly IArrayHolder<Entity> _stopables;
		private readonly IArrayHolder<Entity> _movables;
		
		private readonly InternalReelsConfig _config;
		
		/// <summary>
		/// Per-reel count of finished ramps; it resets on reaching LineCount, so a reel raises
		/// ReelAccelerated once per LineCount completions.
		/// </summary>
		private readonly int[] _acceleratedLineCount;

		public event Action<int> ReelAccelerated;
		public event Action<Entity> EntityAccelerated;

		public AcceleratingSystem(Engine engine, InternalReelsConfig config) : base(engine)
		{
			_config = config;
			_acceleratedLineCount = new int[config.ReelCount];

			_velocityIndex = engine.GetComponentIndex(ComponentNames.Velocity);
			_velocityInterpolationIndex = engine.GetComponentIndex(ComponentNames.AccelerationInterpolate);
			_lineIndex = engine.GetComponentIndex(ComponentNames.LineIndex);
			_reelIndex = engine.GetComponentIndex(ComponentNames.ReelIndex);
				
			_acceleratableFilter = engine.GetFilterByIndex(
				_velocityIndex, _velocityInterpolationIndex, _reelIndex);
			_acceleratables = engine.GetEntities(_acceleratableFilter);

			// Needs only the reel index, so entities without Velocity are included.
			_stopedFilter = engine.GetFilterByIndex(_reelIndex);
			_stopables = engine.GetEntities(_stopedFilter);
			
			_movedFilter = engine.GetFilterByIndex(_reelIndex, _velocityIndex);
			_movables = engine.GetEntities(_movedFilter);
		}

		public override void Update(GameTime time)
		{
			foreach (Entity entity in _acceleratables.Array)
			{
				VelocityInterpolation velocityInterpolation = entity.Get<VelocityInterpolation>(_velocityInterpolationIndex);
				
				if (!velocityInterpolation.IsDone)
				{
					entity.Set(_velocityIndex, velocityInterpolation.Value);
					// Steps by a fixed 1 per update, not by the elapsed GameTime.
					velocityInterpolation.Step(1);
				}
				else
				{
					entity.RemoveComponent(ComponentNames.AccelerationInterpolate);

					EntityAccelerated?.Invoke(entity);
					
					int reelIndex = entity.Get<int>(_reelIndex);

					if (++_acceleratedLineCount[reelIndex] >= _config.LineCount)
					{
						_acceleratedLineCount[reelIndex] = 0;
						ReelAccelerated?.Invoke(reelIndex);
					}
				}
			}
		}
		
		/// <summary>
		/// Restarts every entity on the reel, whether moving or not.
		/// </summary>
		public void StartReel(int reel, Vector2D velocity, float time)
		{
			foreach (Entity entity in _stopables.Array)
			{
				if (entity.Get<int>(_reelIndex) != reel)
				{
					continue;
				}

				StartEntity(entity, velocity, time, _config.GetStartEasing(reel));
			}
		}
		
		public void StartEntity(int reel, int line, Vector2D velocity, float time)
		{
			foreach (Entity entity in _stopables.Array)
			{
				if (entity.Get<int>(_reelIndex) != reel || entity.Get<int>(_lineIndex) != line)
				{
					continue;
				}

				StartEntity(entity, velocity, time, _config.GetStartEasing(reel));
			}
		}

		/// <summary>
		/// Gives each moving entity on the reel a new ramp from its current velocity with a linear
		/// time function; Update counts its completion again, so ReelAccelerated can fire again.
		/// </summary>
		public void AccelerateReel(int reel, Vector2D velocity, float time)
		{
			foreach (Entity entity in _movables.Array)
			{
				if (entity.Get<int>(_reelIndex) != reel)
				{
					continue;
				}
				
				var velocityCache = entity.Get<Vector2D>(_velocityIndex);
				
				VelocityInterpolation velocityInterpolation =
					new VelocityInterpolation()
					.WithParameters(time, velocityCache, velocity, Vector2D.LinearInterpolation)
					.WithTimeFunction((t, s, dx) => dx * t + s);
				
				entity.AddComponent(ComponentNames.AccelerationInterpolate, velocityInterpolation);
			}
		}

		/// <summary>
		/// Drops any braking ramp, resets Velocity to zero, records the target as MaxVelocity and
		/// clears RelocatedFlag before adding the new ramp, so Update starts from rest.
		/// </summary>
		private void StartEntity(Entity entity, Vector2D velocity, float time, Func<float, float, float, float> easing)
		{
			entity.RemoveComponent(ComponentNames.BrakingInterpolate);
			
			VelocityInterpolation velocityInterpolation =
				new VelocityInterpolation()
				.WithParameters(time, Vector2D.Zero, velocity, Vector2D.LinearInterpolationDelegate)
				.WithTimeFunction(easing);
				
			entity.AddComponent(ComponentNames.Velocity, Vector2D.Zero);
			entity.AddComponent(ComponentNames.MaxVelocity, velocity);
			entity.AddComponent(ComponentNames.RelocatedFlag, 0);
			entity.AddComponent(ComponentNames.AccelerationInterpolate, velocityInterpolation);
		}
	}
}
