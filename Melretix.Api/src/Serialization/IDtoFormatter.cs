namespace Telrania.Serialization
{
    /// <summary>
    /// Turns DTOs into request text and replies back into DTOs; failures are DtoFormatterException.
    /// </summary>
    public interface IDtoFormatter
    {
        string Serialize(object value);
        T Deserialize<T>(string value);
    }
}
