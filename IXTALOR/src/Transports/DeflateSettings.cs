namespace IXTALOR.Transports
{
    using System;
    using System.Net.WebSockets;
    using IXTALOR.WebSockets;

    /// <summary>
    /// These are the permessage-deflate settings for one direction of a connection. A default
    /// instance is disabled and has no policy.
    /// </summary>
    internal struct DeflateSettings
    {
        /// <summary>
        /// Used for "permessage-deflate" <see cref="System.Net.WebSockets.ClientWebSocket.Options"/> extension negotiation.
        /// </summary>
        /// <remarks>Note that for incoming settings this value should not be trusted (socket clients may violate RFC 7692).</remarks>
        public readonly bool Enabled;

        /// <summary>
        /// Used for "permessage-deflate" <see cref="System.Net.WebSockets.ClientWebSocket.Options"/> extension negotiation.
        /// </summary>
        public readonly bool ContextTakeover;

        /// <summary>
        /// Used for "permessage-deflate" message payload compression policy.
        /// </summary>
        /// <remarks>Note that this applies only to *outgoing* messages.</remarks>
        public readonly Func<byte[], bool> CompressionSettingsPolicy;

        public DeflateSettings(bool enabled, bool contextTakeover, Func<byte[], bool> compressionSettingsPolicy = null)
        {
            Enabled = enabled;
            ContextTakeover = contextTakeover;
            CompressionSettingsPolicy = compressionSettingsPolicy;
        }

        public override string ToString()
        {
            // The policy is left out of the output, because a delegate does not print anything
            // useful.
            return $"(enabled={Enabled}, contextTakeover={ContextTakeover.ToString()})";
        }
    }
}
