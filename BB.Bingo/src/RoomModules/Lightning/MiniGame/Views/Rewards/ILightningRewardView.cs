/*
 * Declares the base Lightning reward view, which returns its indicate, expand and collapse
 * animations as actions. Only the collapse animation is typed as an interval action.
 */
using BB.Assets;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using System;

namespace BB.Bingo.RoomModules.Lightning.MiniGame.Views.Rewards
{
  internal interface ILightningRewardView : IContentView, ContentSystem.Scenes.IDisposableOwner, IDisposable
  {
    AbstractAction IndicateReward();

    AbstractAction ExpandReward();

    AbstractIntervalAction CollapseReward();
  }
}
