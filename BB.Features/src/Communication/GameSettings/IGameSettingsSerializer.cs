/*
 * Deserializes an untyped object value into the requested response type.
 */
namespace BB.Features.Communication.GameSettings
{
    public interface IGameSettingsSerializer
    {
        TResponse Deserialize<TResponse>(object value);
    }
}
