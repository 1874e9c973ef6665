using System;

namespace BB.Features.Utils
{
    /// <summary>
    /// Tracks the current scene and which feature scenes are open, and raises events when either
    /// changes.
    /// </summary>
    public interface ISceneHolder
    {
        event Action<SceneType> SceneChanged;

        string RefId { get; set; }

        SceneType Scene { get; set; }

        event Action<FeatureSceneType> FeatureOpened;
        event Action<FeatureSceneType> FeatureClosed;

        FeatureSceneType CurrentFeatureScene { get; }

        string SceneString { get; }

        bool IsCityScene { get; }

        bool CheckIfOpened(FeatureSceneType featureSceneType);

        /// <summary>
        /// SetFeatureOpened and SetFeatureClosed are expected to be called in pairs for the same
        /// feature scene type.
        /// </summary>
        void SetFeatureOpened(FeatureSceneType featureSceneType);

        void SetFeatureClosed(FeatureSceneType featureSceneType);

        /// <summary>
        /// Disposing the returned handle ends the opened state begun by this call.
        /// </summary>
        IDisposable OpenFeature(FeatureSceneType featureSceneType);
    }

    public enum SceneType
    {
        Default,
        BingoMap,
        SlotsMap,
        BingoView,
        SlotsView,
        Rotelle,
        Islands,
        LoadingScreen,
        StandaloneLobby,
        StandaloneRound,
        StandaloneRoundSummary,
        /// <summary>
        /// Another name of SlotsView, the slot machine's scene, which the slots city tutorial lists.
        /// </summary>
        SlotsGame = SlotsView,
        // The legacy map and games (BB.App Map/, Games/, Panels/Side/Menu) name one scene per side, the map's.
        Bingo = BingoMap,
        Slots = SlotsMap,
        Slot = SlotsMap,
        // The challenge scene the legacy map's stars processor checks.
        Challenge = 11,
        /// <summary>
        /// The standalone tutorial's names of its lobby and round scenes (its second phase plays its
        /// rounds in the round scene too).
        /// </summary>
        Lobby = StandaloneLobby,
        FtueRound = StandaloneRound,
        SelectBet = StandaloneRound,
        /// <summary>
        /// BB.App's Facelift world: its islands scene.
        /// </summary>
        Facelift = Islands,
        // The map tutorials (BB.App Tutorial/) name the bingo and slots maps so.
        Map = BingoMap,
        MapOverlay = BingoMap,
        Basic = BingoMap,
        NodeSlots = SlotsMap,
        Advanced = SlotsMap,
        // AuthScopeController hides the scene behind the menu while the session loads.
        Menu = 12,
        // BB.Bingo's room chat tutorial names the bingo room's scene so.
        BingoSceneID = BingoView,
        // BB.Bingo's first-time buy cards tutorial names the bingo room's scene so.
        Game = BingoView
    }

    public enum SearchMode
    {
        List,
        Search
    }
}
