/*
 * Holds the tutorial fade level and the fade durations in milliseconds. Default uses 0.7, with 300
 * ms each way.
 */
namespace BB.Features.Blast.Common.Tutorial.Common
{
  internal class BlastTutorialConfig
  {
    public float Fade;
    
    public int FadeInDurationMs;
    
    public int FadeOutDurationMs;

    public static readonly BlastTutorialConfig Default = new BlastTutorialConfig()
    {
      Fade = 0.7f,
      FadeInDurationMs = 300,
      FadeOutDurationMs = 300
    };
  }
}
