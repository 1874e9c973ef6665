namespace BB.Features.Chef.External.Announcements.StartCooking
{
    /// <summary>
    /// Picks whether the start cooking popup shows info or sends the player to the lobby.
    /// </summary>
    public enum ChefStartCookingPopupMode
    {
        Info,
        GoToLobby,
        // The after-round popup of BB.Bingo's ChefRoomModuleController, whose Next sends the player to the map.
        AfterRoundIngredients = GoToLobby
    }
}
