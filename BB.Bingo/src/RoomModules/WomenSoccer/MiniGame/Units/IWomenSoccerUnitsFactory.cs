/*
 * Builds the mini-game units. Five units are created from one tier view, so they share that tier's
 * components. The config goes to four creators and the mini-game model to two. The summary popup
 * unit is built from a summary model alone.
 */
using BB.Bingo.RoomModules.WomenSoccer.Common.Models;
using BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Units
{
    internal interface IWomenSoccerUnitsFactory
    {
        IWomenSoccerBallKickUnit CreateBallKickUnit(IWomenSoccerMiniGameTierView tierView, WomenSoccerConfig config, WomenSoccerMiniGameModel miniGameModel);
        IWomenSoccerBoostTimerUnit CreateBoostTimerUnit(IWomenSoccerMiniGameTierView tierView);
        IWomenSoccerGoalGatesUnit CreateGoalGatesUnit(IWomenSoccerMiniGameTierView tierView, WomenSoccerConfig config);
        IWomenSoccerGoalkeeperUnit CreateGoalkeeperUnit(IWomenSoccerMiniGameTierView tierView, WomenSoccerConfig config);
        IWomenSoccerProgressBarUnit CreateProgressBarUnit(IWomenSoccerMiniGameTierView tierView, WomenSoccerConfig config, WomenSoccerMiniGameModel miniGameModel);
        IWomenSoccerSummaryPopupUnit CreateSummaryPopupUnit(WomenSoccerSummaryModel summaryModel);
    }
}
