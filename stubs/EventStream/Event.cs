// Replaces the EventStream library's event (stand-in written from the game's callers).
using System.Collections.Generic;
using System.Linq;

namespace EventStream
{
    /// <summary>
    /// A named event and its fields, in the order they were added. With returns a new event; a
    /// key that is already there gets the new value in its old place.
    /// </summary>
    public class Event
    {
        private readonly KeyValuePair<string, object>[] _fields;

        public Event(string name, IEnumerable<KeyValuePair<string, object>> fields)
        {
            Name = name;
            _fields = fields?.ToArray() ?? new KeyValuePair<string, object>[0];
        }

        public string Name { get; }

        public IEnumerable<KeyValuePair<string, object>> Fields => _fields;

        public Event With(string key, object value)
        {
            return With(new[] { new KeyValuePair<string, object>(key, value) });
        }

        public Event With(IEnumerable<KeyValuePair<string, object>> fields)
        {
            var merged = new List<KeyValuePair<string, object>>(_fields);
            foreach (var field in fields) {
                var index = merged.FindIndex(f => f.Key == field.Key);
                if (index >= 0) {
                    merged[index] = field;
                }
                else {
                    merged.Add(field);
                }
            }

            return new Event(Name, merged);
        }

        public override string ToString()
        {
            return Name + "{" + string.Join(", ", _fields.Select(f => f.Key + "=" + f.Value)) + "}";
        }
    }
}
