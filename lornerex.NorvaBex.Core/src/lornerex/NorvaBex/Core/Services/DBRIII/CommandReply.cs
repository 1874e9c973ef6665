namespace lornerex.NorvaBex.Core.Services.DBRIII
{
    /// <summary>
    /// A reply of a unit to a command: its two-character header (the command it answers) and the
    /// data after it.
    /// </summary>
    public class CommandReply
    {
        private readonly string command;
        private readonly string data;

        /// <summary>A whole reply: the first two characters are the header, the rest the data.</summary>
        public CommandReply(string reply)
            : this(reply.Substring(0, 2), reply.Substring(2))
        {
        }

        public CommandReply(string command, string data)
        {
            this.command = command;
            this.data = data;
        }

        public string Command() => command;

        public string Data() => data;
    }
}
