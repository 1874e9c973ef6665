// Replaces the XLog logging library's memory buffer target (stand-in written from the game's callers).
using System.Text;

namespace XLog.NET.Targets
{
    /// <summary>
    /// Keeps the most recent output in memory, at most the given number of characters; older text
    /// is dropped from the front.
    /// </summary>
    public class InMemoryBufferTarget : Target, ILogStorage
    {
        private readonly int _capacity;
        private readonly StringBuilder _buffer = new StringBuilder();

        public InMemoryBufferTarget(int capacity) : base(null)
        {
            _capacity = capacity;
        }

        public override void Write(string content)
        {
            lock (_buffer) {
                _buffer.Append(content);
                if (_buffer.Length > _capacity) {
                    _buffer.Remove(0, _buffer.Length - _capacity);
                }
            }
        }

        public string GetContents()
        {
            lock (_buffer) {
                return _buffer.ToString();
            }
        }

        /// <summary>
        /// The buffer is one log: its contents, when at least one log is asked for.
        /// </summary>
        public byte[][] GetLastLogs(int count)
        {
            return count > 0 ? new[] { Encoding.UTF8.GetBytes(GetContents()) } : new byte[0][];
        }
    }
}
