/*
 * Game config read by ExperienceTutorialService; its enabled field gates the icon tutorial.
 */
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Experience
{
  public class NewExperienceIconTutorialConfig : GameConfigBase
  {
    #pragma warning disable 649
    public bool enabled;
    #pragma warning restore 649
  }
}
