/*
 * Chef popup view that hosts one page at a time and drives intro sound, open animation and
 * background music through named component states. The constructor resolves every node by id from
 * the root. SetPage installs the first page and SwapPages replaces it. The music flag set by Pause
 * and Resume decides whether the open animation also plays the intro sound.
 */
using BB.Assets;
using BB.Features.Chef.Popup.Common;
using BB.Features.Infra.Coordinators;
using BB.MonosyneExt.Utils;
using BB.ScreenTracking;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup
{
  [ScreenTracking("Chef")]
  internal class ChefPopup : PopupViewBase<Monosyne.Unit>, IChefPopup, IContentViewWithResult<Monosyne.Unit>, IContentView, ContentSystem.Scenes.IDisposableOwner, System.IDisposable, BB.Controllers.ICancallable, IMusicPlayback
  {
    private readonly IControlComponentHolder _animationHolder;
    private readonly IControlComponentHolder _introSoundHolder;
    private readonly IControlComponentHolder _musicHolder;
    private readonly ContainerNode _pagePlaceholder;
    private IChefPage _page;
    /// <summary>
    /// While music is paused, the intro sound is skipped.
    /// </summary>
    private bool _musicIsPaused;

    public ChefPopup(
      ContainerNode rootNode,
      Monosyne.Content.IHierarchicContentManager contentManager)
      : base(rootNode, contentManager)
    {
      // The animation holder and the page placeholder both live under the "animation_container"
      // node, so that node is found once and searched again.
      AbstractNode abstractNode = ((AbstractNode) rootNode).FindById<AbstractNode>("animation_container");
      this._animationHolder = abstractNode.FindById<IControlComponentHolder>("animation_container");
      this._pagePlaceholder = abstractNode.FindById<ContainerNode>("placeholder");
      this._introSoundHolder = ((AbstractNode) rootNode).FindById<IControlComponentHolder>("introduction_states");
      this._musicHolder = ((AbstractNode) rootNode).FindById<IControlComponentHolder>("preloader");
    }

    /// <summary>
    /// Returns the popup itself, because Pause and Resume are explicit interface members reachable
    /// only through IMusicPlayback.
    /// </summary>
    public IMusicPlayback BackgroundMusicPlayback => (IMusicPlayback) this;

    public void SetPage(IChefPage page)
    {
      // Only adds the child; calling SetPage again instead of SwapPages would leave the previous
      // page attached.
      this._pagePlaceholder.AddChild((IContentView) page);
      this._page = page;
    }

    public async Task PlayOpenAnimationAsync(bool playIntroSound)
    {
      // Example: with music paused, PlayOpenAnimationAsync(true) plays no intro sound but still
      // runs the preloader animation.
      if (!this._musicIsPaused && playIntroSound)
        StateUtils.ToState(this._introSoundHolder, "on");
      // The task finishes only when the "show_preloader" state is reached.
      await StateUtils.ToStateAsync(this._animationHolder, "show_preloader");
    }

    public void SwapPages(IChefPage newPage)
    {
      // The old page is detached before the new one is added, so the placeholder holds one page at
      // a time.
      this._pagePlaceholder.RemoveChild((IContentView) this._page);
      this._pagePlaceholder.AddChild((IContentView) newPage);
      this._page = newPage;
    }

    protected override void OnDispose()
    {
      // The current page is detached before base disposal.
      this._pagePlaceholder.RemoveChild((IContentView) this._page);
      base.OnDispose();
    }

    void IMusicPlayback.Pause()
    {
      this._musicIsPaused = true;
      // Sets the "empty" state on the music holder and records the pause so a later open animation
      // stays silent.
      StateUtils.ToState(this._musicHolder, "empty");
    }

    void IMusicPlayback.Resume()
    {
      this._musicIsPaused = false;
      StateUtils.ToState(this._musicHolder, "music_sound");
    }
  }
}
