/*
 * Plays the album crafting popup and progress sounds by switching named component holders through
 * their off and play states; the holders are found by id in the root node on construction.
 */
using System;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Albums.Common.Layout.Crafting.Views {
  internal class AlbumCraftingCommonSounds : UiControl, IAlbumCraftingCommonSounds {
    private const String PlayState = "play";
    private const String OffState = "off";

    private readonly IControlComponentHolder _closePopup;
    private readonly IControlComponentHolder _progressIncrease;
    private readonly IControlComponentHolder _progressDecrease;
    private readonly IControlComponentHolder _progressRarityExceeded;

    public AlbumCraftingCommonSounds(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) {
      // Each id must be present under the root node; the holders are looked up once and reused by
      // every Play call.
      _closePopup = rootNode.FindById<IControlComponentHolder>("popup_close_sound");
      _progressIncrease = rootNode.FindById<IControlComponentHolder>("progress_sound_increase");
      _progressDecrease = rootNode.FindById<IControlComponentHolder>("progress_sound_decrease");
      _progressRarityExceeded = rootNode.FindById<IControlComponentHolder>("progress_sound_star_over_limit");
    }

    public void PlayPopupCloseSound() {
      Play(_closePopup);
    }

    public void PlayProgressIncrease() {
      Play(_progressIncrease);
    }

    public void PlayProgressDecrease() {
      Play(_progressDecrease);
    }

    public void PlayRarityExceeded() {
      Play(_progressRarityExceeded);
    }

    /// <summary>
    /// Moving to off before play makes each call a fresh transition into play, even when the holder
    /// is already in the play state.
    /// </summary>
    private static void Play(IControlComponentHolder holder) {
      holder.ToState(OffState);
      holder.ToState(PlayState);
    }
  }
}
