namespace BB.Features.SaveUpGame
{
    /// <summary>
    /// Kinds of save-up mini-game. Values start at 1.
    /// </summary>
    public enum SaveUpGameType
    {
        ScratchCards = 1,
        Blast = 2,
        Dice = 3,
        Coloring = 4,
        PickPack = 5,
        HiddenObjects = 6,
        Craft = 7,
        PickCrab = 8,
        // The names the room badges of Blast (SuperMasterSaveUp) and HiddenObjects (BCS) open their game by.
        SuperMasterSaveUp = Blast,
        BCS = HiddenObjects,
        // The names BB.Bingo's Dice pre-round widget (DiceRoom) and top widget (BagesProgression) open the dice game by.
        DiceRoom = Dice,
        BagesProgression = Dice,
        // The name BB.Bingo's Craft room badge opens the craft game by.
        SymbolsInvestment = Craft
    }
}
