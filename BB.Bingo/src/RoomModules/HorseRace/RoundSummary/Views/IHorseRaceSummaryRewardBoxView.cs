/*
 * Declares the horse-race summary reward box, which takes a reward view with its text and returns
 * its fly-out and hide animations as interval actions for the caller to run.
 */
using Monosyne.Actions.Interval;
using System;

namespace BB.Bingo.RoomModules.HorseRace.RoundSummary.Views
{
  internal interface IHorseRaceSummaryRewardBoxView : BB.Assets.IContentView, ContentSystem.Scenes.IDisposableOwner, IDisposable
  {
    void SetReward(BB.Assets.IContentView view, string text);

    AbstractIntervalAction GetFlyOutAction();

    AbstractIntervalAction GetHideAction();
  }
}
