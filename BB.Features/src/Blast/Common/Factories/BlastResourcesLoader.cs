/*
 * Preloads Blast resources before they are used. The only download here is the tutorial bundle for
 * the theme reported by the theme provider, with the bundle id taken from the path resolver.
 */
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Services;
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Features.Blast.Common.Factories
{
  internal class BlastResourcesLoader : IBlastResourcesLoader
  {
    private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
    private readonly IBlastPathResolver _blastPathResolver;
    private readonly IThemeProvider _themeProvider;

    public BlastResourcesLoader(IDownloadRemoteResourceCommand downloadRemoteResourceCommand,
      IBlastPathResolver blastPathResolver,
      IThemeProvider themeProvider)
    {
      _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
      _blastPathResolver = blastPathResolver;
      _themeProvider = themeProvider;
    }

    /// <summary>
    /// Turns the download command's boolean into an operation result: true gives Completed and
    /// false gives Cancelled.
    /// </summary>
    public async Task<IOperationResult> PreloadResourcesAsync(CancellationToken token)
    {
      return await PreloadTutorialResourcesAsync(_themeProvider.ThemeName, token)
        ? OperationResult.Completed 
        : OperationResult.Cancelled;
    }

    /// <summary>
    /// Uses DownloadSettings.Default and passes the caller's cancellation token straight through to
    /// the download command.
    /// </summary>
    private Task<bool> PreloadTutorialResourcesAsync(string themeName, CancellationToken token) =>
      _downloadRemoteResourceCommand.DownloadAsync(_blastPathResolver.ResolveTutorialBundleId(themeName),
        DownloadSettings.Default,
        token);
  }
}
