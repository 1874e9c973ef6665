/*
 * Data object carrying the text of a lobby notification.
 */
namespace BB.App.Map.Dto
{
    internal class LobbyNotificationDto
    {
        public string text;
    }
}
