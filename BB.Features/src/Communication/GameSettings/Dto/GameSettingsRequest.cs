/*
 * Settings request body: the setting keys to fetch, passed through unchanged by GameSettingsApi.
 */
namespace BB.Features.Communication.GameSettings.Dto
{
  public class GameSettingsRequest
  {
    public string[] keys;
  }
}
