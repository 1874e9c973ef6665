/*
 * Immutable social message holding a title, a text and optional data.
 */
using JetBrains.Annotations;


namespace BB.SocialNetwork
{
    public class SocialMessage : ISocialMessage
    {
        /// <summary>
        /// A null title or message becomes an empty string, while data is kept as given and may be
        /// null.
        /// </summary>
        public SocialMessage(string title, string message, string data)
        {
            Title   = title ?? string.Empty;
            Message = message ?? string.Empty;
            Data    = data;
        }
		
        public SocialMessage(string title, string message) : this(title, message, null) { }
        /// <summary>
        /// The single-argument form gives an empty title and null data.
        /// </summary>
        public SocialMessage(string message) : this(string.Empty, message, null) { }

        public string Title { get; }
        public string Message { get; }
        public string Data { get; }
    }
}
