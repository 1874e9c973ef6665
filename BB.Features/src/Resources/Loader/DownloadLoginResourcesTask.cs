/*
 * Preloads resources for the login checkpoint by passing Checkpoints.Login to the shared download
 * task.
 */
namespace BB.Features.Resources.Loader
{
  using System;
  using BB.Commands;
  using PackageAttributes;

  internal class DownloadLoginResourcesTask : DownloadResourcesTask, IDownloadLoginResourcesTask
  {
    public DownloadLoginResourcesTask(Func<IPreloadResources> preloadResources, IShowPopupCommand showPopupCommand)
      : base(preloadResources, showPopupCommand, Checkpoints.Login)
    {
    }
  }
}
