/*
 * Turns the flat extension list from the handshake into WebSocketDeflateOptions and passes them,
 * with the role, sub-protocol and keep-alive interval, to WebSocket.CreateFromStream. If
 * permessage-deflate is not in the list, the socket gets no deflate options and its messages are
 * not compressed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;

namespace IXTALOR.WebSockets
{
    /// <summary>
    /// Creates a System.Net.WebSockets socket over a stream whose opening handshake is done, with
    /// permessage-deflate set up from the negotiated extension parameters.
    /// </summary>
    public static class WebSocketProtocol
    {
        /// <summary>
        /// Matched exactly, with case counting, against the extension list here and in
        /// CustomClientWebSocket.
        /// </summary>
        public const string PerMessageDeflate = "permessage-deflate";

        public static WebSocket CreateFromStream(Stream stream, bool isServer, string subProtocol,
            IReadOnlyCollection<string> extensions, TimeSpan keepAliveInterval)
        {
            return WebSocket.CreateFromStream(stream, new WebSocketCreationOptions
            {
                IsServer = isServer,
                SubProtocol = subProtocol,
                KeepAliveInterval = keepAliveInterval,
                DangerousDeflateOptions = GetDeflateOptions(extensions)
            });
        }

        private static WebSocketDeflateOptions GetDeflateOptions(IReadOnlyCollection<string> extensions)
        {
            // Null, or a list without permessage-deflate, gives null, so the created socket does
            // no compression.
            if (extensions == null || !extensions.Contains(PerMessageDeflate))
            {
                return null;
            }

            // Context takeover stays on for a side unless the list holds that side's
            // no_context_takeover parameter.
            var options = new WebSocketDeflateOptions
            {
                ClientContextTakeover = !extensions.Contains("client_no_context_takeover"),
                ServerContextTakeover = !extensions.Contains("server_no_context_takeover")
            };

            // Reads name=value entries, where the value may be quoted, e.g.
            // server_max_window_bits="10" sets 10; a bare client_max_window_bits with no value is
            // skipped, so the default stays.
            foreach (var parameter in extensions)
            {
                // The split is at every '=', so only entries with exactly one '=' are read.
                var pair = parameter.Split('=');
                if (pair.Length == 2 && int.TryParse(pair[1].Trim('"'), out var bits))
                {
                    if (pair[0] == "client_max_window_bits") options.ClientMaxWindowBits = bits;
                    if (pair[0] == "server_max_window_bits") options.ServerMaxWindowBits = bits;
                }
            }

            return options;
        }
    }
}
