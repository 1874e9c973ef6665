/*
 * Describes a typed setting by GUID and scope and converts its value to and from JSON. The
 * extension methods send load and save requests through the API and use the setting's own
 * conversion. This way callers work with T and never with raw JSON.
 */
namespace lornerex.NorvaBex.API.Interface;

using System;
using System.Threading.Tasks;
using System.Text.Json;

public class Setting<T> where T : class, new()
{
    public string GUID { get; }
    public SettingScope Scope { get; }

    public Setting(string guid, SettingScope scope)
    {
        GUID = guid;
        Scope = scope;
    }

    /// <summary>
    /// Blank text, a JSON "null" and any deserialization error all yield a fresh default T. Callers
    /// therefore never get null, and unreadable stored data is silently replaced by defaults.
    /// </summary>
    public T FromJson(string json)
    {
        if (string.IsNullOrWhiteSpace(json))
            return new T();

        try
        {
            return JsonSerializer.Deserialize<T>(json) ?? new T();
        }
        catch
        {
            return new T();
        }
    }

    public string ToJson(T value)
    {
        // Uses the same default serializer options as FromJson, so a saved value reads back with
        // the same property names.
        return JsonSerializer.Serialize(value);
    }
}

public class SettingRecord
{
    [DBIdentity]
    public string GUID { get; set; } = "";
    [DB]
    public string Json { get; set; } = "";
}

public static class SettingApiExtensions
{
    public static async Task<T> SettingLoad<T>(
        this API_WELMERIO_INTERFACE api,
        string token,
        Setting<T> setting)
        where T : class, new()
    {
        var rsp = await api.SettingLoad(new API_SettingLoad_Request
        {
            Token = token,
            GUID = setting.GUID,
            Scope = setting.Scope
        });

        // A setting with no stored JSON comes back as new T() through FromJson's blank check.
        return setting.FromJson(rsp.Json);
    }

    public static async Task SettingSave<T>(
        this API_WELMERIO_INTERFACE api,
        string token,
        Setting<T> setting,
        T value)
        where T : class, new()
    {
        await api.SettingSave(new API_SettingSave_Request
        {
            Token = token,
            GUID = setting.GUID,
            Scope = setting.Scope,
            Json = setting.ToJson(value)
        });
    }
}
