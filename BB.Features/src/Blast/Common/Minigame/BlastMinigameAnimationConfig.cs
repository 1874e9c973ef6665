/*
 * Groups timing and motion values for minigame animations, with durations and delays in
 * milliseconds. Default supplies a ready instance. The intro tutorial passes a config of this type
 * to the animator when it shakes the bushes.
 */
namespace BB.Features.Blast.Common.Minigame
{
  internal class BlastMinigameAnimationConfig
  {
    public int ExtraPickFlyDelayMs;
    
    public int ExtraPickFlyDurationMs;
    
    public float ExtraPickFlyRotationAngle;
    
    public float ExtraPickFlyScale;
    
    public int ExtraPickFadeOutDurationMs;
    
    public int RoundChangeProgressIncreaseDurationMs;

    /// <summary>
    /// With the minimum and the maximum, Default sets the cell-shake delay range to 100 through
    /// 1000 ms.
    /// </summary>
    public int ShakeCellsMinDelayMs;

    public int ShakeCellsMaxDelayMs;

    public int NonEligiblePopupShowingDelayMs;

    /// <summary>
    /// Default is one shared instance with writable fields, so changing a field on it changes it
    /// for every holder.
    /// </summary>
    public static readonly BlastMinigameAnimationConfig Default = new BlastMinigameAnimationConfig()
    {
      ExtraPickFlyDelayMs = 300,
      ExtraPickFlyDurationMs = 700,
      ExtraPickFlyRotationAngle = -20,
      ExtraPickFlyScale = 1.2f,
      ExtraPickFadeOutDurationMs = 500,
      RoundChangeProgressIncreaseDurationMs = 500,
      ShakeCellsMinDelayMs = 100,
      ShakeCellsMaxDelayMs = 1000,
      NonEligiblePopupShowingDelayMs = 2000
    };
  }
}
