/*
 * A Blast reward-win popup that closes itself when its popup_states node requests it, and exposes
 * a rewards component built on the same root node.
 */
using BB.Features.Blast.Common.Minigame.Popups.Views.Common;
using BB.Features.Views.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Blast.Common.Minigame.Popups.Views
{
  internal class BlastRewardWinPopupView : AutoClosableBlastPopupViewBase, IBlastRewardWinPopupView
  {
    public BlastRewardWinPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager)
      : base(rootNode, contentManager) => RewardsComponent = new RewardsComponent(rootNode);

    public IRewardsComponent RewardsComponent { get; }
  }
}
