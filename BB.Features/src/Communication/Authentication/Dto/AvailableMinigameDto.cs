/*
 * Minigame entry with an int type, a MiniGameType value, and separate settings and data objects.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class AvailableMinigameDto
    {
        public int type;
        public MiniGameType minigame;
        public MiniGameSettingsDto game_settings;
        public MiniGameDataDto game_data;
    }
}
