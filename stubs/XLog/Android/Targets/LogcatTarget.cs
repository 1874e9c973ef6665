// Replaces the XLog logging library's Android logcat target: with no device here, lines go to the console.
using System;
using XLog.Formatters;

namespace XLog.Android.Targets
{
    /// <summary>
    /// Writes each entry to the standard output under the application's name, as logcat would
    /// show it ("I/App: line").
    /// </summary>
    public class LogcatTarget : Target
    {
        private readonly string _tag;

        public LogcatTarget(IFormatter formatter, string tag) : base(formatter)
        {
            _tag = tag;
        }

        public override void Write(Entry entry, IFormatter formatter)
        {
            var priority = LogLevels.Levels[(int) entry.Level][0];
            Console.Out.Write($"{priority}/{_tag}: {formatter.Format(entry)}");
        }

        public override void Flush()
        {
            Console.Out.Flush();
        }
    }
}
