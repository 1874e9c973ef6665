namespace BB.Features.Chef.External.Announcements.StartCooking
{
    /// <summary>
    /// None means no follow-up action after the popup closes.
    /// </summary>
    public enum ChefStartCookingCommandResult
    {
        None,
        GoToLobby,
        // The choice 014's ChefRoomModuleController reads to send the player back to the map.
        Next = GoToLobby
    }
}
