/*
 * Names the settings keys it needs and converts the response into its model; TModel is covariant.
 */
using BB.Features.Communication.GameSettings.Dto;

namespace BB.Features.Communication.GameSettings
{
    public interface IGameSettingsDataProcessor<out TModel>
    {
        string[] Keys { get; }
        TModel ToModel(GameSettingsResponse dto);
    }
}
