namespace BB.Features.Communication.Authentication.Dto
{
    public enum BffBadgeType
    {
        None,
        Album,
        Chef,
        // The name 014's ChefRoomModuleController asks the pre-game rack for the Chef badge by.
        PreGameChef = Chef
    }
}
