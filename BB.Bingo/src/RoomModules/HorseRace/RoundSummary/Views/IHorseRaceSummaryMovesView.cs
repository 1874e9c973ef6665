/*
 * Declares the horse-race summary moves view, a partial summary view that takes a mode index and a
 * move count and shows or hides asynchronously.
 */
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.HorseRace.RoundSummary.Views
{
  internal interface IHorseRaceSummaryMovesView : IRoundSummaryPartialView, BB.Assets.IContentView, ContentSystem.Scenes.IDisposableOwner, IDisposable
  {
    void SetMode(int index);

    void SetMoves(int moves);

    Task ShowAsync();

    Task HideAsync();
  }
}
