/*
 * Empty abstract root type for the results returned by album page controllers.
 */
namespace BB.Features.Albums.Common.Layout.Infra {
  internal abstract class AlbumControllerResultBase {
    protected AlbumControllerResultBase() { }
  }
}
