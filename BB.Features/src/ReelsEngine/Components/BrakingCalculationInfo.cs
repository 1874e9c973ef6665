/*
 * Holds the position, velocity and offset that start a reel's braking calculation.
 */
using Monosyne;

namespace BB.Features.ReelsEngine.Components
{
  public class BrakingCalculationInfo
  {
    public Vector2D Position;
    public Vector2D Velocity;
    public Vector2D Offset;
  }
}
