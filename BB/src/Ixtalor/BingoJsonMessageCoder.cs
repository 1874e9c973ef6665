/*
 * Turns messages into JSON text and back with Newtonsoft.Json. Failures are wrapped in
 * MessageCoderException, and an attached debugger is paused first. Only decoding passes the nested
 * converter, so string-typed targets can take in raw JSON objects.
 */
using System;
using System.Diagnostics;
using IXTALOR;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BB.Ixtalor
{
    public class BingoJsonMessageCoder : IMessageCoder<string>
    {
        /// <summary>
        /// Lets a string field receive whatever JSON sits there. An object becomes its compact JSON
        /// text, so {"payload":{"a":1}} read as MessageDto&lt;string&gt; gives payload {"a":1}. A
        /// string is kept and null stays null. Other tokens, such as the number 5, become the text
        /// of their value, "5".
        /// </summary>
        public class JObjectToStringConverter : JsonConverter<string>
        {
            /// <summary>
            /// With CanWrite false, Newtonsoft does not use this converter when writing, so the
            /// serializer never reaches WriteJson.
            /// </summary>
            public override bool CanWrite => false;

            public override void WriteJson(JsonWriter writer, string value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }

            public override string ReadJson(JsonReader reader, Type objectType, string existingValue,
                bool hasExistingValue, JsonSerializer serializer)
            {
                switch (reader.TokenType)
                {
                    case JsonToken.StartObject:
                        var jObject = JObject.Load(reader);
                        return jObject.ToString(Formatting.None);

                    case JsonToken.String:
                        return (string) reader.Value;

                    case JsonToken.Null:
                        return null;

                    default:
                        return reader.Value.ToString();
                }
            }
        }

        private readonly JsonConverter[] _converters;

        public BingoJsonMessageCoder()
        {
            _converters = new JsonConverter[] {new JObjectToStringConverter()};
        }

        private const int MessageLogMaxLength = 350;

        public string Encode(object message)
        {
            try
            {
                return JsonConvert.SerializeObject(message);
            }
            catch (Exception ex)
            {
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }

                throw new MessageCoderException($"Failed to encode message: [{message}]", ex);
            }
        }

        public object Decode(string payload, Type type)
        {
            try
            {
                return JsonConvert.DeserializeObject(payload, type, _converters);
            }
            catch (Exception ex)
            {
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }

                // Only the first 350 characters of the payload go into the message, and a null
                // payload gives an empty bracket pair.
                throw new MessageCoderException($"Failed to decode message: [{payload?.Substring(0, Math.Min(payload.Length, MessageLogMaxLength))}], of type: {type}",
                    ex);
            }
        }
    }
}
