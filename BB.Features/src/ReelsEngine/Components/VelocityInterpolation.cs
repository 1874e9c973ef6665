/*
 * Eases a 2D value from a start to an end over a duration counted in Step units. It is configured
 * with the chained With calls, advanced with Step and read through Value, which stays Zero until
 * the first Step. The time function reshapes the linear progress in [0,1], and the interpolation
 * function blends start and end by the reshaped value.
 */
using System;
using Monosyne;

namespace BB.Features.ReelsEngine.Components
{
  public class VelocityInterpolation : IEquatable<VelocityInterpolation>
  {
    private Func<float, float, float, float> _timeFunction;
    private Func<Vector2D, Vector2D, float, Vector2D> _interpolationFunction;

    private Vector2D _startValue;
    private Vector2D _endValue;
    private Vector2D _curValue;
    private float _duration;
    private float _elapsedTime;

    public VelocityInterpolation()
    {
      _curValue = Vector2D.Zero;
    }

    public Vector2D Value => _curValue;
    /// <summary>
    /// A negative duration never reports done, while a zero duration is done at once.
    /// </summary>
    public bool IsDone => _duration >= 0 && _elapsedTime >= _duration;

    /// <summary>
    /// Compares only duration and endpoints; the functions and the elapsed progress are ignored.
    /// </summary>
    public bool Equals(VelocityInterpolation obj)
    {
      return !ReferenceEquals(null, obj) &&
             (_duration == obj._duration &&
              _startValue.Equals(obj._startValue) &&
              _endValue.Equals(obj._endValue)
             );
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as VelocityInterpolation);
    }

    public override int GetHashCode()
    {
      const int prime = 101;
      return (((int)(_startValue.X * 1000000) << 26
               | (int)(_startValue.Y * 1000000) << 20
               | (int)(_endValue.X * 1000000) << 14
               | (int)(_endValue.Y * 1000000) << 8
               | (int)(_duration * 100000000)) ^ prime);
    }

    /// <summary>
    /// Elapsed time is not reset, so a reused instance resumes from its earlier progress.
    /// </summary>
    public VelocityInterpolation WithParameters(float duration, Vector2D start, Vector2D end, Func<Vector2D, Vector2D, float, Vector2D> intFunc)
    {
      _duration = duration;
      _startValue = start;
      _endValue = end;
      _interpolationFunction = intFunc;
      return this;
    }

    public VelocityInterpolation WithTimeFunction(Func<float, float, float, float> func)
    {
      _timeFunction = func;
      return this;
    }

    public void Step(float time)
    {
      var newTime = _elapsedTime + time;
      Update(newTime);
      _elapsedTime = newTime;
    }

    /// <summary>
    /// Progress is elapsed time over duration, clamped to 1: duration 10 and elapsed 4 give 0.4. A
    /// zero or negative duration jumps straight to 1, the end value.
    /// </summary>
    protected void Update(float elapsedTime)
    {
      if (_interpolationFunction != null)
      {
        float current = 1.0f;
        if (_duration > 0)
        {
          current = Math.Min(1, elapsedTime / _duration);
        }

        _curValue = _interpolationFunction(_startValue, _endValue, _timeFunction(current, 0, 1));
      }
    }
  }
}
