using System;
using System.Globalization;

namespace lornerex.NorvaBex.Tools
{
    /// <summary>
    /// One parameter of a web-service call: its name and value. Byte arrays go as Base64, numbers
    /// and flags in invariant form, text as it is.
    /// </summary>
    public class WebParm
    {
        public string Name { get; }
        public object Value { get; }

        public WebParm(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string ValueText => Value switch
        {
            null => string.Empty,
            byte[] bytes => Convert.ToBase64String(bytes),
            bool flag => flag ? "true" : "false",
            IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
            _ => Value.ToString()
        };
    }
}
