namespace BB.Features.Feed.Model
{
    public enum FeedpostEventType
    {
        /// <summary>
        /// Empty is -1, so a default (0) value is not Empty and matches no member.
        /// </summary>
        Empty = -1,

        /// <summary>
        /// These values are explicit and not contiguous (21, 24, 25 and 27 to 56 are unused), so do
        /// not derive them from declaration order or renumber them.
        /// </summary>
        Achievement = 1,
        LevelUp = 2,
        Collection = 3,

        CollectionList = 4,
        UserMultibingo = 5,
        CityUnlock = 6,
        HotSymbol = 7,
        SlotsWin = 8,
        FreeSpin = 9,
        Scatter = 10,
        FeedPostGiftRequest = 11,
        Bingo = 12,
        Elimination = 13,
        EliminationList = 14,
        EliminationWinner = 15,
        EliminationWinners = 16,
        JackpotWin = 17,
        AlbumSticker = 18,
        AlbumStickerList = 19,
        PersonalProgressive = 20,
        JackpotsV2 = 22,
        MetaChallenge = 23,
        BlitzyTreasure = 26,
        PlayerTournament = 29,
        Contests = 57,
        /// <summary>
        /// Kinds the slot pick games brag with: the scatter one is another spelling of Scatter;
        /// the other two are not mapped to server codes here and are numbered apart from them.
        /// </summary>
        PickGameScatter = Scatter,
        PickGameAdded = 1001,
        PickGameWin = 1002,
        /// <summary>
        /// Kinds the slot machines and their bonus games brag with; not mapped to server codes here
        /// either, so they are numbered after the pick game ones.
        /// </summary>
        TessyPullWin = 1003,
        ScatteredJackpot = 1004,
        ScatteredMatch = 1005,
        LL_BigWin = 1006,
        FreeSpinGameCompleted = 1007,
        WonProgressiveOfPenguinCocktail = 1008,
        WHEELBONUS_WIN = 1009,
    }
}
