/*
 * Read-only configuration for the chat feature. It holds an enabled flag with a change event,
 * several server and upload hosts, studio and language identifiers, a gateway toggle and extra
 * query parameters.
 */
using System;
using System.Collections.Generic;

namespace BB.Features.VipChat.Settings
{
    public interface IVipChatSettings
    {
        event Action IsEnabledChanged;
        bool IsEnabled { get; }
        string BaseUrl { get; }
        string HostUrl { get; }
        string WebSocketHost { get; }
        string FileUploadHost { get; }
        string StudioId { get; }
        string Language { get; }
        string ActivationBackgroundColor { get; }
        bool IsGatewayEnabled { get;  }
        Dictionary<string, string> QueryParams { get; }
    }
}
