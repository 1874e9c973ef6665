namespace BB.Features.Communication.Authentication.Dto
{
    public enum MiniGameType
    {
        Undefined,
        MoleMiner,
        MonkeyShakesTheTree,
        Slots
    }
}
