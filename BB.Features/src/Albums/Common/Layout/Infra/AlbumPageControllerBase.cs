/*
 * Album page controllers complete with an album result and expose their page view.
 */
using BB.Controllers;

namespace BB.Features.Albums.Common.Layout.Infra {
  internal abstract class AlbumPageControllerBase : ControllerWithResultBase<AlbumControllerResultBase> {
    public abstract IAlbumPageView PageView { get; }
  }
}
