namespace BB.Features.Communication.Authentication.Dto
{
    public enum BffBadgeType
    {
        None,
        Album,
        Chef,
        // The name BB.Bingo's ChefRoomModuleController asks the pre-game rack for the Chef badge by.
        PreGameChef = Chef
    }
}
