namespace BB.Features.Communication.Authentication.Dto
{
    public enum MiniGameType
    {
        Undefined,
        MoleMiner,
        MonkeyShakesTheTree,
        Slots,
        // BB.Bingo's mini game factory names the two betting games so.
        Monkey = MonkeyShakesTheTree,
        Mole = MoleMiner
    }
}
