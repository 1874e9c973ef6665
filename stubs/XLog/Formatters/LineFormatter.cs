// Replaces the XLog logging library's line formatter (stand-in written from the game's callers).
using System.Globalization;
using System.Text;
using XLog.Categories;

namespace XLog.Formatters
{
    /// <summary>
    /// One line per entry: time, level, thread (when asked for), tag, categories and message,
    /// then the exception on the following lines; every line ends with the chosen line ending.
    /// </summary>
    public class LineFormatter : IFormatter
    {
        private readonly ICategoryFormatter _categoryFormatter;
        private readonly bool _includeThreadId;
        private readonly string _newLine;

        public LineFormatter(ICategoryFormatter categoryFormatter, bool includeThreadId, LineEnding lineEnding)
        {
            _categoryFormatter = categoryFormatter;
            _includeThreadId = includeThreadId;
            _newLine = lineEnding == LineEnding.CRLF ? "\r\n" : "\n";
        }

        public string Format(Entry entry)
        {
            var builder = new StringBuilder(128);
            builder.Append(entry.TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
            builder.Append('|').Append(LogLevels.Levels[(int) entry.Level]);
            if (_includeThreadId) {
                builder.Append('|').Append(entry.ThreadId);
            }

            builder.Append('|').Append(entry.Tag);
            builder.Append('|').Append(entry.Category == 0 || _categoryFormatter == null ? string.Empty : _categoryFormatter.GetString(entry.Category));
            builder.Append('|').Append(entry.Message);
            builder.Append(_newLine);
            if (entry.Exception != null) {
                builder.Append(entry.Exception.ToString().Replace("\r\n", "\n").Replace("\n", _newLine));
                builder.Append(_newLine);
            }

            return builder.ToString();
        }
    }
}
