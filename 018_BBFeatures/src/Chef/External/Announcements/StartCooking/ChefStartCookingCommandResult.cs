namespace BB.Features.Chef.External.Announcements.StartCooking
{
    /// <summary>
    /// None means no follow-up action after the popup closes.
    /// </summary>
    public enum ChefStartCookingCommandResult
    {
        None,
        GoToLobby
    }
}
