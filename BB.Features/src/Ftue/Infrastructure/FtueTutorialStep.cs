// ReSharper disable once CheckNamespace
namespace BB.Features.Ftue.Infrastructure {
    /// <summary>
    /// Tutorial steps; Undefined is the fallback when no step applies.
    /// </summary>
    public enum FtueTutorialStep {
        Undefined,
        PreScriptedRound,
        ScriptedRound,
        Bcs,
        Lobby,
        FingerOnFirstMilestoneCities,
        PowerupWidgetByLevel,
        Store,
        PowerupWidgetBySingleDaub,
        PowerupWidgetByDoubleDaub,
        LobbyPowerupWidget,
        WhereToPlayTutorial,
        // The big win tutorial the bingo map's mandatory tutorial waits for (BB.App Tutorial/BingoMap).
        BigWinTutorialStep,

        // Names the standalone tutorial uses for the scripted rounds it plays.
        StandaloneTutorial = ScriptedRound,
        WelcomeRound = PreScriptedRound,
        // The standalone tutorial completes the started step when the city is selected after the
        // welcome round, and the finished step after its last round.
        CitySelection = PreScriptedRound,
        Intro = ScriptedRound,
        // The first-time map tutorial's names (BB.App Tutorial/BingoMap/Ftue): its lobby help, its
        // first milestone finger and its powerup widget hint.
        MapHelpBuildings = Lobby,
        FirstMilestoneNotCompleted = FingerOnFirstMilestoneCities,
        MapTutorialHintPowerupWidget = LobbyPowerupWidget,
        // AuthScopeController's name of the tutorial city's round.
        Bingo = ScriptedRound,
        // The first-run step that brings the player online, which BB.Bingo's room chat tutorial waits
        // for (no converter names it yet, so it is never pending).
        TapToOnline = 1521,
        // BB.Bingo's first-time city tutorial (RoomModules/FtueTutorial): no pending step, and the buy
        // cards screen's step.
        None = Undefined,
        BuyCards = Bcs
    }
}
