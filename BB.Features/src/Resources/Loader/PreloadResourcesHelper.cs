/*
 * Configures the oops popup for a failed resource download with a fixed title, message and retry
 * button text, passing hideCloseButton through.
 */
namespace BB.Features.Resources.Loader
{
  using BB.Features.Views.Generic;

  public static class PreloadResourcesHelper
  {
    public static IOopsPopup AsAProblemWithDownloadingResources(this IOopsPopup popup, bool hideCloseButton)
    {
      return popup
        .WithConfiguration(hideCloseButton)
        .WithButtonText("Try Again!")
        .WithTitle("Oops!")
        .WithMessage("There was a problem with downloading resources.");
    }
  }
}
