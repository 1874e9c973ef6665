/*
 * Moves a reel by a fixed number of symbol positions. NugdeReel tags every positioned entity on
 * that reel with nudge info and a velocity. The next Update turns each tagged entity into a
 * constant-speed move lasting distance over speed, snaps its final position to a row boundary and
 * sets its final enumeration index. It then removes the nudge info, so each entity is handled
 * once.
 */
using System.Collections.Generic;
using System;
using Monosyne;
using Monosyne.Entities;
using Index = Monosyne.Entities.Index;
using Monosyne.Utils;
using BB.Features.Reels.Symbols;
using BB.Features.ReelsEngine;
using BB.Features.ReelsEngine.Components;

namespace BB.Slots.Common.Reels.Nudge
{
	public class NudgeReelSystem : AbstractSystem
	{
		private const string NudgeCalculationInfoComponent = "NudgeCalculationInfoComponent";

		private readonly Index _nudgeInfoIndex;
		private readonly Index _reelIndex;
		private readonly Index _positionIndex;
		private readonly Index _enumerationIndex;

		private readonly IArrayHolder<Entity> _shifted;
		private readonly IArrayHolder<Entity> _stopables;

		private readonly ISymbolEnumerator _symbolEnumerator;
		private readonly int _reelCount;
		private readonly int _lineCount;
		private readonly float _symbolHeight;

		private uint[] _enumerations;

		public NudgeReelSystem(Engine engine, IReelsConfig config, ISymbolEnumerator symbolEnumerator)
			: base(engine)
		{
			_symbolHeight = config.SymbolSize.Y;
			_symbolEnumerator = symbolEnumerator;
			_reelCount = _symbolEnumerator.ReelCount;
			_lineCount = _symbolEnumerator.LineCount;
			_enumerations = new uint[_reelCount];

			_nudgeInfoIndex = engine.GetComponentIndex(NudgeCalculationInfoComponent);
			_reelIndex = engine.GetComponentIndex(ComponentNames.ReelIndex);
			_enumerationIndex = engine.GetComponentIndex(ComponentNames.EnumerationIndex);
			_positionIndex = engine.GetComponentIndex(ComponentNames.Position);

			var nudgeFilter = engine.GetFilterByIndex(_nudgeInfoIndex, _reelIndex);
			_shifted = engine.GetEntities(nudgeFilter);
			var stopablesFilter = engine.GetFilterByIndex(_reelIndex, _positionIndex);
			_stopables = engine.GetEntities(stopablesFilter);
		}

		public override void Update(GameTime time)
		{
			var shifted = _shifted.Array;
			if (shifted.Length == 0)
				return;

			int reelFilter = 0;
			foreach (var entity in shifted)
			{
				int reel = entity.Get<int>(_reelIndex);
				var info = entity.Get<NudgeCalculationInfo>(_nudgeInfoIndex);
				float velocity = info.Velocity.Y;
				var basePosition = entity.Get<Vector2D>(_positionIndex);

				// Example: with symbol height 100, offset 2 and velocity -400, dest is -200 and t
				// is 0.5, a half-second move at constant velocity.
				var dest = new Vector2D(0, Math.Sign(velocity) * _symbolHeight * info.EnumerationOffset);
				var t = dest.Y / velocity;

				var interpolation = new VelocityInterpolation()
					.WithParameters(
						Math.Abs(t),
						new Vector2D(0, velocity),
						new Vector2D(0, velocity),
						Vector2D.LinearInterpolationDelegate)
					.WithTimeFunction(MathHelper.LinearFloatInterpolationDelegate);

				// A base Y of 250 gives row 2, and the final position below snaps it to 200.
				int yIndex = (int)Math.Floor(basePosition.Y / _symbolHeight);
				uint enumerationBase = entity.Get<uint>(_enumerationIndex);
				// For a negative velocity the product cast to uint wraps. In the default unchecked
				// context the sum then works out to base minus offset, so base 10 with offset 2
				// gives 8.
				uint enumerationIndex = enumerationBase + (uint)(info.EnumerationOffset * Math.Sign(velocity));

				// Tracks, per reel, the lowest enumeration index among entities in a visible row.
				// A reel's bit in reelFilter shows it already has a value this frame, so the first
				// such entity stores its index unconditionally.
				if (yIndex >= 0 && yIndex < _lineCount && (enumerationIndex < _enumerations[reel] || (reelFilter & (1 << reel)) == 0))
				{
					reelFilter |= 1 << reel;
					_enumerations[reel] = enumerationIndex;
				}

				entity.AddComponent(ComponentNames.PositionInReel, yIndex);
				entity.AddComponent(ComponentNames.CalculationReadyFlag, true);
				entity.AddComponent(ComponentNames.BrakingInterpolate, interpolation);
				entity.AddComponent(ComponentNames.FinalPosition, new Vector2D(basePosition.X, yIndex * _symbolHeight));
				entity.AddComponent(ComponentNames.FinalEnumerationIndex, enumerationIndex);
				// Removing the nudge info takes the entity out of the shifted filter, so it is not
				// recalculated next frame.
				entity.RemoveComponent(NudgeCalculationInfoComponent);
			}

			_enumerations = new uint[_reelCount];
		}

		public void NugdeReel(int reel, uint offset, IEnumerable<int> winTape, Vector2D velocity)
		{
			foreach (var entity in _stopables.Array)
			{
				if (reel != entity.Get<int>(_reelIndex))
					continue;

				var calcInfo = new NudgeCalculationInfo
				{
					EnumerationOffset = offset,
					Velocity = velocity,
				};

				// RelocatedFlag and Velocity are added along with the nudge info that the next
				// Update reads.
				entity.AddComponent(ComponentNames.RelocatedFlag, 0);
				entity.AddComponent(NudgeCalculationInfoComponent, calcInfo);
				entity.AddComponent(ComponentNames.Velocity, velocity);
			}
		}
	}
}
