/*
 * Carries the settings AnimationSystem reads: the action name to look up, whether to keep the
 * KeepAnimation marker, and a time scale that defaults to 1.
 */
using BB.Features.Reels.Systems;

namespace BB.Slots.Common.Reels
{
  public class AnimationParams : IAnimationParams
  {
    public readonly bool KeepAnimComponents;
    public readonly float TimeScale;

    public AnimationParams(string animationName, bool keepAnimComponents, float timeScale = 1f)
    {
      AnimationName = animationName;
      KeepAnimComponents = keepAnimComponents;
      TimeScale = timeScale;
    }

    public string AnimationName { get; }
  }
}
