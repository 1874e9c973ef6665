/*
 * Builds crash-description header text one entry at a time, joining entries with a single '\n' so
 * the result never starts or ends with a separator. AppendLine adds raw text, AppendProperty adds
 * "name: value", and Build returns everything gathered so far.
 */
using System.Text;

namespace BB.App.Crashes
{
    public sealed class CrashDescriptionHeaderBuilder
    {
        private readonly StringBuilder _builder;

        internal CrashDescriptionHeaderBuilder()
        {
            _builder = new StringBuilder();
        }

        public void AppendLine(string value)
        {
            AppendNewLineIfNotEmpty();
            _builder.Append(value);
        }

        public void AppendProperty(string name, string value)
        {
            AppendNewLineIfNotEmpty();
            _builder.AppendFormat("{0}: {1}", name, value);
        }

        internal string Build()
        {
            return _builder.ToString();
        }

        private void AppendNewLineIfNotEmpty()
        {
            if (_builder.Length > 0)
            {
                _builder.Append('\n');
            }
        }
    }
}
