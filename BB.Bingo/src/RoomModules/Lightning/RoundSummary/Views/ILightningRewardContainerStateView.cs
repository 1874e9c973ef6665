/*
 * Declares the reward container state view, which exposes the node holding the reward and returns
 * an action that hides it.
 */
using BB.Assets;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using System;

namespace BB.Bingo.RoomModules.Lightning.RoundSummary.Views
{
  public interface ILightningRewardContainerStateView : IContentView, ContentSystem.Scenes.IDisposableOwner, IDisposable
  {
    ContainerNode RewardContainer { get; }

    AbstractAction HideReward();
  }
}
