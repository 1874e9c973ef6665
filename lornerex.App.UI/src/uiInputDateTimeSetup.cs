/*
 * Wraps a uiInputDateTime in fluent setters. Each method assigns the matching property on the same
 * input and returns this setup so calls chain, and the implicit conversion yields the input at the
 * end of a chain. The property setters run their own logic, so Value and WithTime rewrite the
 * displayed text at once.
 */
using System;
using lornerex.App.Loc;

namespace lornerex.App.UI
{
    public class uiInputDateTimeSetup : uiInputBaseSetup<uiInputDateTimeSetup>
    {
        private uiInputDateTime dtInput;
        public uiInputDateTimeSetup(uiInputDateTime input) : base(input) { dtInput = input; }

        public static implicit operator uiInputDateTime(uiInputDateTimeSetup s) => s.dtInput;

        public uiInputDateTimeSetup Value(DateTime? value) { dtInput.Value = value; return this; }
        public uiInputDateTimeSetup WithTime(bool withTime = true) { dtInput.WithTime = withTime; return this; }
        public uiInputDateTimeSetup CustomFormat(string format) { dtInput.CustomFormat = format; return this; }
        public uiInputDateTimeSetup CalendarCaption(string caption) { dtInput.CalendarCaption = caption; return this; }
        /// <summary>
        /// Both bounds are always assigned, so passing null removes that bound.
        /// </summary>
        public uiInputDateTimeSetup Range(DateTime? min, DateTime? max) { dtInput.MinDate = min; dtInput.MaxDate = max; return this; }
        public uiInputDateTimeSetup IsUtcValue(bool utc = true) { dtInput.IsUtcValue = utc; return this; }
        public uiInputDateTimeSetup Hint(string value) { dtInput.Hint = value; return this; }
    }

}
