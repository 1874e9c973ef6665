/*
 * Converts STOMP frames between objects and UTF-8 bytes. ToBytes writes the command, each header
 * and the body, ending at a NUL, and escapes header text except in CONNECT and CONNECTED frames.
 * Parse walks a decoded payload: it turns bare line ends into heart-beat frames, skips stray NULs,
 * and cuts each frame at its content-length or at its NUL. Escape and Unescape are the two halves
 * of the header escaping, and only these two methods use them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace IXTALOR.Stomp.Protocols {
    /// <summary>
    /// A STOMP 1.2 frame: command, headers and body, written as
    /// "COMMAND\nname:value\n...\n\nbody\0". A frame without command is a heart-beat (a bare EOL).
    /// </summary>
    public class StompFrame {
        public const string Connect = "CONNECT";
        public const string Connected = "CONNECTED";
        public const string Send = "SEND";
        public const string Subscribe = "SUBSCRIBE";
        public const string Disconnect = "DISCONNECT";
        public const string Message = "MESSAGE";
        public const string Receipt = "RECEIPT";
        public const string Error = "ERROR";

        public StompFrame(string command, string body = null) {
            Command = command;
            // A null body is stored as empty, so ToBytes and ToString can append it without
            // checks.
            Body = body ?? string.Empty;
        }

        public string Command { get; }
        public IDictionary<string, string> Headers { get; } = new Dictionary<string, string>();
        public string Body { get; set; }

        /// <summary>
        /// Heartbeat() builds a frame with an empty command, and a frame whose command is null also
        /// counts as a heart-beat.
        /// </summary>
        public bool IsHeartbeat => string.IsNullOrEmpty(Command);

        public static StompFrame Heartbeat() => new StompFrame(string.Empty);

        public string GetHeader(string name) => Headers.TryGetValue(name, out var value) ? value : null;

        public byte[] ToBytes() {
            if (IsHeartbeat) {
                return new[] {(byte)'\n'};
            }

            // STOMP 1.2 leaves CONNECT and CONNECTED headers unescaped, so they are written raw;
            // Parse applies the same rule when reading.
            var escape = Command != Connect && Command != Connected;
            var text = new StringBuilder();
            text.Append(Command).Append('\n');
            foreach (var header in Headers) {
                text.Append(escape ? Escape(header.Key) : header.Key).Append(':')
                    .Append(escape ? Escape(header.Value) : header.Value).Append('\n');
            }

            // The blank line ends the headers and the NUL ends the frame. No content-length header
            // is added here, so unless the caller set one, Parse takes the body's end from its
            // first NUL.
            text.Append('\n').Append(Body).Append('\0');
            return Encoding.UTF8.GetBytes(text.ToString());
        }

        /// <summary>
        /// A payload may hold several frames and heart-beats; each is returned. The first of
        /// repeated headers wins, as the specification says.
        /// </summary>
        public static List<StompFrame> Parse(byte[] payload) {
            var frames = new List<StompFrame>();
            var text = Encoding.UTF8.GetString(payload);
            var position = 0;
            while (position < text.Length) {
                // Any CR or LF where a frame would start is a heart-beat. A CRLF pair counts once,
                // so "\r\n" yields one heart-beat frame, not two.
                if (text[position] == '\n' || text[position] == '\r') {
                    frames.Add(Heartbeat());
                    position += text[position] == '\r' && position + 1 < text.Length && text[position + 1] == '\n' ? 2 : 1;
                    continue;
                }

                if (text[position] == '\0') {
                    position++;
                    continue;
                }

                // Either LF LF or CRLF CRLF may end the headers, and whichever comes first wins.
                // Separator records its length so the body starts just after it.
                var headEnd = text.IndexOf("\n\n", position, StringComparison.Ordinal);
                var crlfHeadEnd = text.IndexOf("\r\n\r\n", position, StringComparison.Ordinal);
                var separator = 2;
                if (crlfHeadEnd >= 0 && (headEnd < 0 || crlfHeadEnd < headEnd)) {
                    headEnd = crlfHeadEnd;
                    separator = 4;
                }

                if (headEnd < 0) {
                    throw new InvalidDataException("STOMP frame without the end of its headers");
                }

                // Example: "SEND\ndestination:/a\n\nhi\0" gives headEnd 19 and the lines "SEND"
                // and "destination:/a". The body runs from 21 up to the NUL at 23, and the next
                // frame is looked for at 24.
                var lines = text.Substring(position, headEnd - position).Replace("\r\n", "\n").Split('\n');
                var frame = new StompFrame(lines[0]);
                var escaped = frame.Command != Connect && frame.Command != Connected;
                for (var i = 1; i < lines.Length; i++) {
                    // Values may hold further colons; only the first colon splits the name from
                    // the value.
                    var colon = lines[i].IndexOf(':');
                    if (colon < 0) {
                        throw new InvalidDataException("Malformed STOMP header: " + lines[i]);
                    }

                    var name = lines[i].Substring(0, colon);
                    var value = lines[i].Substring(colon + 1);
                    if (escaped) {
                        name = Unescape(name);
                        value = Unescape(value);
                    }

                    if (!frame.Headers.ContainsKey(name)) {
                        frame.Headers[name] = value;
                    }
                }

                var bodyStart = headEnd + separator;
                int bodyEnd;
                // content-length counts bytes, so the rest of the text is re-encoded and exactly
                // that many bytes are decoded back. A length that does not parse as an int falls
                // through to the NUL search.
                if (frame.Headers.TryGetValue("content-length", out var lengthText) && int.TryParse(lengthText, out var length)) {
                    var bodyBytes = Encoding.UTF8.GetBytes(text.Substring(bodyStart));
                    if (length > bodyBytes.Length) {
                        throw new InvalidDataException("STOMP frame shorter than its content-length");
                    }

                    frame.Body = Encoding.UTF8.GetString(bodyBytes, 0, length);
                    bodyEnd = bodyStart + frame.Body.Length;
                } else {
                    bodyEnd = text.IndexOf('\0', bodyStart);
                    if (bodyEnd < 0) {
                        throw new InvalidDataException("STOMP frame without its NULL terminator");
                    }

                    frame.Body = text.Substring(bodyStart, bodyEnd - bodyStart);
                }

                frames.Add(frame);
                // Skips the NUL that follows the body.
                position = bodyEnd + 1;
            }

            return frames;
        }

        /// <summary>
        /// Backslashes are doubled first, so the backslashes added by the later replacements are
        /// not doubled again.
        /// </summary>
        private static string Escape(string value) =>
            value.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n").Replace(":", "\\c");

        private static string Unescape(string value) {
            var result = new StringBuilder();
            for (var i = 0; i < value.Length; i++) {
                // A backslash at the very end has nothing to escape and is kept literally. Any
                // escape other than r, n, c or a backslash throws.
                if (value[i] != '\\' || i + 1 == value.Length) {
                    result.Append(value[i]);
                    continue;
                }

                switch (value[++i]) {
                    case 'r': result.Append('\r'); break;
                    case 'n': result.Append('\n'); break;
                    case 'c': result.Append(':'); break;
                    case '\\': result.Append('\\'); break;
                    default: throw new InvalidDataException("Undefined STOMP escape: \\" + value[i]);
                }
            }

            return result.ToString();
        }

        public override string ToString() => IsHeartbeat ? "HEARTBEAT" : $"{Command}({string.Join(", ", Headers)})";
    }
}
