/*
 * Animates a wheel node's angle on each frame pulse through acceleration, constant rotation,
 * braking and stop phases. Run starts the spin. StopAsync sets the target angle and returns a task
 * that completes when braking ends. Reset returns the wheel to angle 0 in the Stop phase. Each
 * frame writes the angle and raises WheelUpdate with the angle, the velocity and the remaining
 * braking time. The constructor subscribes to the pulse, and Dispose unsubscribes.
 */
using System;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using Monosyne.Utils.Tweeners;
using BB.Utils;

namespace BB.Features.Utils.Wheel
{
	public class WheelRotationAnimation : IDisposable
	{
		public class Options
		{
			public const int FullCircleDegrees = 360;

			/// <summary>
			/// One shared instance, so changing its fields affects every animation built without
			/// options.
			/// </summary>
			public static Options Default = new Options();
			
			public float StopDelay;
			/// <summary>
			/// Degrees added per unit of frame time at full speed. The durations use the same time
			/// unit as frameTime, so with frameTime 16 a full-speed step is 0.48*16 = 7.68 degrees.
			/// </summary>
			public float MaxVelocity = .48f;
			public float AccelerationDuration = 200f;
			public float MinTotalRotationDuration = 200f;

			public Func<float, float> AccelerationEasing = Quad.EaseInOnUnitInterval;
			public Func<float, float> BrakingEasing = Quad.EaseOutOnUnitInterval;

			public Func<float, float> JumpToMiddleEasing = f => Elastic.EaseOutOnUnitInterval(f, 0.3f);
		}

		private readonly AbstractNode _wheel;
		private readonly IFramePulse _pulse;
		private readonly Options _options;
		private readonly float _stopDelay;
		private bool _stop;
		private float _elapsed;
		private float _endValue;
		private float _brakeDelta;
		private float _brakingAccum;
		private float _brakingDuration;
		private float _brakingFullCircleCount;
		private float _brakeStartAngle;
		private float _velocity;
		private RotationPhase _currentPhase;
		private TaskCompletionSource<Unit> _stopTaskCompletionSource;

		public event Action<float, float, float> WheelUpdate = (a, b, c) => {};

		public WheelRotationAnimation(AbstractNode wheel, IFramePulse pulse, Options options = null)
		{
			_pulse = pulse;
			_options = options ?? Options.Default;
			_stopDelay = _options.StopDelay;
			_wheel = wheel;
			_pulse.FramePulsate += FramePulsate;
			_currentPhase = RotationPhase.Stop;
		}

		private RotationPhase CurrentPhase
		{
			get => _currentPhase;
			set
			{
				if (_currentPhase == value)
					return;

				_currentPhase = value;
				switch (_currentPhase)
				{
					case RotationPhase.Braking:
						// Braking values are computed once, on entering the phase. The distance
						// runs from the angle reduced mod 360, but the clamp applies it to the raw
						// angle. For example, raw 460 (start360 100), target 90 and two turns give
						// endValue 810, delta 710 and a final angle of 1170, which is 90 mod 360.
						var start360 = Get360BasedAngle(_wheel.TransformModel.Angle);
						_endValue += _brakingFullCircleCount*Options.FullCircleDegrees;
						_brakingAccum = 0;
						_brakeStartAngle = _wheel.TransformModel.Angle;
						_brakeDelta = _endValue - start360;
						// The braking velocity is MaxVelocity times (1 - easing), whose average
						// over the phase is 1 minus the easing's integral on [0, 1]. Dividing the
						// distance by MaxVelocity and by that average gives the time needed to
						// cover it.
						_brakingDuration =
							1f / (1 - _options.BrakingEasing.IntegrateByTrapeziumMethod(0, 1)) * _brakeDelta / _options.MaxVelocity;
						break;

					case RotationPhase.Stop:
						// Entering Stop completes the pending StopAsync task once and clears it.
						if (_stopTaskCompletionSource != null)
						{
							_stopTaskCompletionSource.SetResult(Unit.Nothing);
							_stopTaskCompletionSource = null;
						}
						break;
				}
			}
		}

		public void Run()
		{
			CurrentPhase = RotationPhase.Acceleration;
		}

		public void Reset()
		{
			_elapsed = 0f;
			_stop = false;
			_brakingAccum = 0;
			_stopTaskCompletionSource = null;
			// Assigns the field directly, so the setter's Stop handling does not run.
			_currentPhase = RotationPhase.Stop;
			_wheel.TransformModel.Angle = 0f;
		}

		/// <summary>
		/// Replaces any earlier completion source. Braking starts only after elapsed time reaches
		/// MinTotalRotationDuration plus StopDelay.
		/// </summary>
		public Task StopAsync(float angle, int brakingFullCircleCount = 2)
		{
			_stopTaskCompletionSource = new TaskCompletionSource<Unit>();
			_stop = true;
			_brakingFullCircleCount = brakingFullCircleCount;
			_endValue = angle;

			return _stopTaskCompletionSource.Task;	
		}

		private void FramePulsate(float frameTime)
		{
			if (CurrentPhase != RotationPhase.Stop)
			{
				// Update receives the time elapsed before this frame, then the elapsed time
				// advances by frameTime. In Stop the counter resets, so the next Run accelerates
				// from zero.
				var prev = _elapsed + frameTime;
				Update(_elapsed, frameTime);
				_elapsed = prev;
			}
			else if (CurrentPhase == RotationPhase.Stop)
			{
				_elapsed = 0;
			}
		}

		private void Update(float elapsedTime, float lastUpdateTime)
		{
			if (elapsedTime <= _options.AccelerationDuration)
			{
				CurrentPhase = RotationPhase.Acceleration;
			}
			else if (elapsedTime > _options.AccelerationDuration 
				&& (elapsedTime < _options.MinTotalRotationDuration + _stopDelay || !_stop))
			{
				CurrentPhase = RotationPhase.Rotation;
			}
			else if (_stop && _brakingAccum <= _brakingDuration)
			{
				CurrentPhase = RotationPhase.Braking;
			}
			else
			{
				CurrentPhase = RotationPhase.Stop;
				_stop = false;
				_brakingAccum = 0;
			}
			
			SetValue(GetNewValue(elapsedTime, lastUpdateTime));
		}
		
		private float GetNewValue(float elapsedtime, float lastupdatetime)
		{
			switch (CurrentPhase)
			{
				case RotationPhase.Acceleration:
				{
					var velocity = _options.MaxVelocity*lastupdatetime
					               *_options.AccelerationEasing(elapsedtime/_options.AccelerationDuration);
					_velocity = velocity;
					return _wheel.TransformModel.Angle + velocity;
				}
				case RotationPhase.Rotation:
				{
					var velocity = _options.MaxVelocity*lastupdatetime;
					_velocity = velocity;
					return _wheel.TransformModel.Angle + velocity;
				}
				case RotationPhase.Braking:
				{
					var velocity = _options.MaxVelocity*lastupdatetime*(1 - _options.BrakingEasing(_brakingAccum/_brakingDuration));
					var nextAngle = _wheel.TransformModel.Angle + velocity;
					
					_brakingAccum += lastupdatetime;
					_velocity = velocity;
					return MathHelper.Clamp(nextAngle, 0, _brakeStartAngle + _brakeDelta);
				}
                
				case RotationPhase.Stop:
					_velocity = 0;
					return _wheel.TransformModel.Angle;
                
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private void SetValue(float value)
		{
			_wheel.TransformModel.Angle = value;
			// Outside braking, the remaining-time argument is -1.
			WheelUpdate(
				_wheel.TransformModel.Angle, 
				_velocity, 
				CurrentPhase == RotationPhase.Braking
					? _brakingDuration - _brakingAccum
					: -1);
		}

		private static float Get360BasedAngle(float angle)
		{
			return angle % Options.FullCircleDegrees;
		}

		private enum RotationPhase
		{
			Acceleration,
			Rotation,
			Braking,
			Stop
		}

		public void Dispose()
		{
			this._pulse.FramePulsate -= FramePulsate;
		}
	}
}
