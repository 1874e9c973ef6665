namespace BB.Features.Chef.External.Announcements.StartCooking
{
    /// <summary>
    /// None means no follow-up action after the popup closes.
    /// </summary>
    public enum ChefStartCookingCommandResult
    {
        None,
        GoToLobby,
        // The choice BB.Bingo's ChefRoomModuleController reads to send the player back to the map.
        Next = GoToLobby
    }
}
