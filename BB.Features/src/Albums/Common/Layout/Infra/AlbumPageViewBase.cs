/*
 * Base for album page views: exposes Appeared and CloseClicked events, which default to empty
 * handlers, and public Raise methods so owners or subclasses can fire them.
 */
using System;
using BB.Assets;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Albums.Common.Layout.Infra {
  public abstract class AlbumPageViewBase : UiControl, IAlbumPageView {
    public event Action Appeared = () => { };
    public event Action CloseClicked = () => { };

    protected AlbumPageViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) { }

    public void RaiseAppeared() => Appeared.Invoke();

    public void RaiseCloseClicked() => CloseClicked.Invoke();
  }
}
